/*
 * Declares three quality levels whose numbers rise with quality, from Low 0 to High 2, though they
 * are listed highest first.
 */
namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0,
    }
}
