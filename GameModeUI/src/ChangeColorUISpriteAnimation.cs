using UnityEngine;

/// <summary>
/// Fades a UISprite's colour from the first colour to the last one.
/// </summary>
public class ChangeColorUISpriteAnimation : IAnimation
{
    [SerializeField]
    private UISprite sprite;
    [SerializeField]
    private Color firstColor = new Color(1f, 1f, 1f, 0f);
    [SerializeField]
    private Color lastColor = Color.white;

    protected override void Apply(float t)
    {
        if (sprite != null)
            sprite.color = Color.Lerp(firstColor, lastColor, t);
    }
}
