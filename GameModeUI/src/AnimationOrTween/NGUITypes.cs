/*
 * Shared NGUI types: a texture processor that is prepared with a texture list and then processes
 * each source, font kinds, and tween play settings.
 */
using System.Collections.Generic;
using UnityEngine;

public interface INGUITextureProcessor
{
    void PrepareToProcess(List<Texture> textures);
    Texture Process(Texture src);
}

public enum NGUIFontType
{
    Auto = 0,
    Bitmap = 1,
    Reference = 2,
    Dynamic = 3,
}

namespace AnimationOrTween
{
    /// <summary>
    /// The sign carries direction: -1 plays backward, 1 forward, 0 toggles.
    /// </summary>
    [DoNotObfuscateNGUI]
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    [DoNotObfuscateNGUI]
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    [DoNotObfuscateNGUI]
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
