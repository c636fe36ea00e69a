/*
 * Holds a key-to-text table read from a JSON text asset. LoadTerm requests the asset by path with
 * CallBack as its handler, and CallBack deserializes the text into the static term and then
 * destroys the asset. GetTermFromKey returns an empty string while term is unset or the key is
 * missing.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;
using TAssetBundle;
using System.Collections.Generic;

public class TermModel : MonoBehaviour
{
    public static TermDTO term;

    public static void CallBack(TextAsset ta)
    {
        // Text under 100 characters is treated as a failed load and leaves term as it was.
        if (null == ta || ta.text.Length < 100)
        {
            Debug.LogError("Error...  TermModel::CallBack(TextAsset ta)");
        }
        else
        {
            term = JsonConvert.DeserializeObject<TermDTO>(ta.text);
            if (null == term)
            {
                Debug.LogError("Error...  TermModel::CallBack(TextAsset ta) Term Json DeserializeObject : ");
            }
        }
        Destroy(ta);
    }

    public static bool LoadTerm()
    {
        string path = string.Concat("Assets/_AssetBundle/_AssetBundle/term/", "term_en.json");
        AssetBundleInfo.i.GetTextAsset(path, true, CallBack);
        return true;
    }

    public static string GetTermFromKey(string key)
    {
        if (null == term) return string.Empty;

        string str;
        if (!term.rows.TryGetValue(key, out str))
        {
            Debug.LogError("Error... Not find Term key : " + key);
            return string.Empty;
        }

        return str;
    }

    #region Class

    [Serializable]
    public class TermDTO
    {
        public Dictionary<string, string> rows;
    }
    #endregion
}
