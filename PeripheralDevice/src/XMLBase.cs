/*
 * Wraps an XmlDocument tied to a file path and reads and writes values addressed by XPath.
 * LoadFile creates a missing directory and an empty file, then loads the file, logging instead of
 * throwing on failure, so it always returns an object. Getters fall back to a caller-given default
 * when a node is absent or its text does not parse. SetValue edits only memory, building any
 * missing elements, and SaveAndClose writes the document back to path.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;

public class XMLBase
{

    protected XmlDocument xmlDoc;
    protected string path;

    public static XMLBase LoadFile(string path)
    {
        XMLBase xmlBase = new XMLBase();
        xmlBase.path = path;

        string savePath = GetDirectory(path);
    
		if (!string.IsNullOrEmpty(savePath) && !Directory.Exists(savePath))
		{
            Directory.CreateDirectory(savePath);
        }

        if (!File.Exists(path))
        {
            File.WriteAllText(path, string.Empty);
        }

        try
        {
            // Loading a newly written empty file throws, and that error is logged here.
            xmlBase.xmlDoc.Load(path);
        }
        catch (Exception e)
        {
            OutputDebug.Log(e.ToString());
        }

        return xmlBase;
    }

    /// <summary>
    /// Drops the file name and removes each ".." together with the segment before it:
    /// "a/b/../c/f.xml" gives "a/c", "a/b/../../c/f.xml" gives "c"; a ".." with no segment
    /// before it stays: "../a/f.xml" gives "../a".
    /// </summary>
    static private string GetDirectory(string path)
    {
        List<string> paths = new List<string>(path.Split('/'));
        // Drops the last segment. A path with no '/' leaves nothing, so GetDirectory returns ""
        // and LoadFile skips creating a directory; only '/' separates segments.
        paths.RemoveAt(paths.Count - 1);

        for (int i = 0; i < paths.Count; i++)
        {
            if (paths[i] == ".." && i > 0 && paths[i - 1] != "..")
            {
                paths.RemoveRange(i - 1, 2);
                // Steps back so the loop's i++ lands on position i-1, which now holds the segment
                // after the removed pair; this lets a following ".." cancel the segment before
                // that one.
                i -= 2;
            }
        }

        string str = "";

        for (int i = 0, iMax = paths.Count; i < iMax; i++)
        {
            str += paths[i];

            if (i < iMax - 1)
                str += "/";
        }

        return str;
    }

    public void SaveAndClose()
    {
        xmlDoc.Save(path);
    }

    protected XMLBase()
    {
        xmlDoc = new XmlDocument();
    }

    //以指定路径打开对应的XML文件
    protected void Load(string path)
    {
        xmlDoc.Load(path);
        this.path = path;
    }

    //通过xpath获取数据并以string形式返回
    public string GetString(string xpath, string initialValue = null)
    {
        // An empty xpath returns null rather than initialValue. A matched node returns InnerText,
        // which joins the text of all its descendants.
        if (String.IsNullOrEmpty(xpath))
        {
            return null;
        }

        XmlNode selected = xmlDoc.SelectSingleNode(xpath);

        if (selected == null)
        {
            return initialValue;
        }

        return selected.InnerText;
    }

    //以整数形式返回XNode节点
    public int GetInt(string xpath, int initialValue = 0)
    {
        int n;
        string s = GetString(xpath);

        if (String.IsNullOrEmpty(s))
        {
            return initialValue;
        }

        // Parses with the current culture; text such as "12.5" fails and yields initialValue.
        if (Int32.TryParse(s, out n))
        {
            return n;
        }

        return initialValue;
    }

    //以浮点数形式返回XNode节点
    public float GetFloat(string xpath, float initialValue = 0.0f)
    {
        float f;
        string s = GetString(xpath);

        if (String.IsNullOrEmpty(s))
        {
            return initialValue;
        }

        // Uses the invariant culture and allows exponents and thousands separators, so "1,234.5"
        // gives 1234.5 and "2e3" gives 2000.
        if (float.TryParse(s, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out f))
        {
            return f;
        }

        return initialValue;
    }

    //以布尔值形式返回XNode节点
    //True / 1，false / 0也可以转换
    public bool GetBoolean(string xpath, bool initialValue = false)
    {
        bool b;
        string s = GetString(xpath);

        if (String.IsNullOrEmpty(s))
        {
            return initialValue;
        }

        // bool.TryParse accepts "true" or "false" in any letter case, with surrounding whitespace;
        // other text such as "1" yields initialValue.
        if (bool.TryParse(s, out b))
        {
            return b;
        }

        return initialValue;
    }

    //通过xpath获取属性值
    public string GetAttribute(string xpath, string attribute)
    {
        if (String.IsNullOrEmpty(xpath))
        {
            return null;
        }

        XmlNode selected = xmlDoc.SelectSingleNode(xpath);
        if (selected == null)
        {
            return null;
        }
        
        if(selected.Attributes[attribute] == null)
        {
            return null;
        }

        return selected.Attributes[attribute].Value;
    }

    public void SetValue(string xpath, int value)
    {
        SetValue(xpath, value.ToString());
    }

    public void SetValue(string xpath, float value)
    {
        SetValue(xpath, value.ToString());
    }

    public void SetValue(string xpath, bool value)
    {
        SetValue(xpath, value.ToString());
    }

    //xpath に対する値を設定する
    public void SetValue(string xpath, string value)
    {
        // An existing node has its whole content replaced by the text, including any child
        // elements.
        XmlNode selected = xmlDoc.SelectSingleNode(xpath);

        if (selected != null)
        {
            selected.InnerText = value;
        }
        else
        {
            selected = AddValue(xpath, value);
        }
    }

    //値を追加
    private XmlNode AddValue(string xpath, string value)
    {
        // Empty entries are dropped, so "/Config/Sound" and "Config/Sound" walk the same segments,
        // each looked up by a prefix path relative to the document.
        string[] split = xpath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        int i = 0, iMax = split.Length;
        string tempPath = "";
        XmlNode temp = null;

        while (i < iMax)
        {
            // On <Config/>, SetValue("Config/Sound/Volume", "5") finds Config, creates Sound under
            // it, then creates Volume under Sound holding "5".
            temp = xmlDoc.SelectSingleNode(GetPath(tempPath, split[i]));
            if (temp == null)
            {
                temp = xmlDoc.CreateNode(XmlNodeType.Element, split[i], null);
                if (string.IsNullOrEmpty(tempPath))
                {
                    // Appends at document level. If the document already has a root element with
                    // another name, XmlDocument refuses a second root and throws.
                    xmlDoc.AppendChild(temp);
                }
                else
                {
                    xmlDoc.SelectSingleNode(tempPath).AppendChild(temp);
                }
            }

            tempPath = GetPath(tempPath, split[i]);
            i++;
            
            if (i == iMax)
            {
                temp.InnerText = value;
            }
        }

        return temp;
    }

    //root path と element からパスを作る
    private string GetPath(string root, string element)
    {
        if (string.IsNullOrEmpty(root))
        {
            return element;
        }

        return root + "/" + element;
    }
}
