/// <summary>
/// Treats its argument as XML text, not a file path, and wraps it in an XMLNode.
/// </summary>
public class XMLParser
{
    public XMLNode Parse(string path)
    {
        return new XMLNode(path);
    }
}
