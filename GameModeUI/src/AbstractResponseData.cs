/// <summary>
/// Empty type used by AbstractProtocol's response callbacks; it declares no members.
/// </summary>
public class AbstractResponseData
{
}
