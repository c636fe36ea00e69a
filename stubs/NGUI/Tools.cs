// Stand-in for NGUI's helpers: NGUITools (child objects) and NGUIText (encoding symbols).
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab under the parent, on the parent's layer, at the parent's origin.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    // An empty object under the parent (undo is an editor matter).
    public static GameObject AddChild(GameObject parent, bool undo)
    {
        GameObject go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    private static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }
}

public static class NGUIText
{
    // Colors [rrggbb], [rrggbbaa], [-], and the style tags [b] [i] [u] [s] [c] [sub] [sup] [url=..]
    // with their closing forms.
    private static readonly Regex Symbol = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?(?:b|i|u|s|c|sub|sup)|url=[^\]]*|/url)\]");

    // The text without its encoding symbols, as the label shows it.
    public static string StripSymbols(string text)
    {
        return text == null ? null : Symbol.Replace(text, string.Empty);
    }
}
