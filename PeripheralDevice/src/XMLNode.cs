/*
 * Parses a string as XML and returns node text for paths that use '>' or '/' as separators.
 */
using System;
using System.IO;
using System.Xml;

public class XMLNode
{
    private XmlDocument xmlDoc;

    public XMLNode(string data)
    {
        StringReader s = new StringReader(data);
        // Reads one character and discards it, so parsing starts at the second character of data.
        s.Read();
        xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(s.ReadToEnd());
    }

    //通过xpath获取数据并以string形式返回
    public string GetValue(string xpath)
    {
        // "a>b>c" becomes "a/b/c".
        xpath = xpath.Replace(">", "/");
        XmlNode selected = xmlDoc.SelectSingleNode(xpath);

        if (selected == null)
        {
            return null;
        }

        return selected.InnerText;
    }
}
