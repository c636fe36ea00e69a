// Stand-in for the "JSON Object" Unity asset's JSONObject: it hands on to Newtonsoft.Json.Linq.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    private readonly JToken token;

    public JSONObject(string json)
    {
        token = JToken.Parse(json);
    }

    private JSONObject(JToken token)
    {
        this.token = token;
    }

    /// <summary>
    /// The named field of an object, or null when there is none.
    /// </summary>
    public JSONObject GetField(string name)
    {
        JToken field = (token as JObject)?[name];
        return field == null ? null : new JSONObject(field);
    }

    /// <summary>
    /// The value of a string; null for any other kind.
    /// </summary>
    public string str
    {
        get { return token.Type == JTokenType.String ? (string)token : null; }
    }

    /// <summary>
    /// The value of a number; 0 for any other kind.
    /// </summary>
    public float f
    {
        get { return token.Type == JTokenType.Integer || token.Type == JTokenType.Float ? (float)token : 0f; }
    }

    public override string ToString()
    {
        return token.ToString(Formatting.None);
    }
}
