/*
 * Beautify effect settings: outline source, presets spaced by ten with Custom far apart at 999,
 * quality tiers, tone mapping.
 */
namespace BeautifyEffect
{
    public enum BEAUTIFY_OUTLINE_MODE
    {
        Depth = 0,
        Sobel = 1,
    }

    public enum BEAUTIFY_PRESET
    {
        Soft = 10,
        Medium = 20,
        Strong = 30,
        Exaggerated = 40,
        Custom = 999,
    }

    public enum BEAUTIFY_QUALITY
    {
        BestQuality = 0,
        BestPerformance = 1,
        Basic = 2,
    }

    public enum BEAUTIFY_TMO
    {
        Linear = 0,
        ACES = 10,
    }
}
