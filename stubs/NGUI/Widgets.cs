// Stand-in for the NGUI user-interface library's widgets: they hold the values the program sets.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color { get; set; } = Color.white;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public int depth { get; set; }
    public Pivot pivot { get; set; } = Pivot.Center;

    // The alpha is the color's alpha, as the widget draws it.
    public override float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    // Sizes the widget to its content; a plain widget has none to measure.
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;

    public int fontSize { get; set; } = 16;
    public int spacingY { get; set; }
    public bool supportEncoding { get; set; } = true;
    public Font trueTypeFont { get; set; }

    // The natural size of the text: fontSize per character and per line (no font metrics here).
    public void AssumeNaturalSize()
    {
        string shown = text ?? string.Empty;
        string[] lines = (supportEncoding ? NGUIText.StripSymbols(shown) : shown).Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Mathf.Max(longest, line.Length);
        }
        width = Mathf.Max(2, longest * fontSize);
        height = Mathf.Max(2, lines.Length * fontSize + (lines.Length - 1) * spacingY);
    }

    public override void MakePixelPerfect() { AssumeNaturalSize(); }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    public Flip flip { get; set; } = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
    public Material material { get; set; }

    // The widget takes the texture's own size.
    public override void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}

// Marks NGUI types that an obfuscator leaves alone; it changes nothing at run time.
[System.AttributeUsage(System.AttributeTargets.All)]
public class DoNotObfuscateNGUI : System.Attribute
{
}
