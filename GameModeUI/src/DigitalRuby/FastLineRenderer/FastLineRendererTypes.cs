/*
 * Line-join choices, segment and spline flag values, and serializable min/max ranges for the fast
 * line renderer.
 */
using System;

namespace DigitalRuby.FastLineRenderer
{
    public enum FastLineRendererLineJoin
    {
        None = 0,
        AdjustPosition = 1,
        AttachToPrevious = 2,
        Round = 3,
    }

    /// <summary>
    /// Segment and spline values are separate bits that can be ORed, e.g. StartCap | EndCap = 12
    /// here.
    /// </summary>
    public enum FastLineRendererLineSegmentType
    {
        None = 0,
        Full = 2,
        StartCap = 4,
        EndCap = 8,
        RoundJoin = 16,
    }

    public enum FastLineRendererSplineFlags
    {
        None = 0,
        ClosePath = 1,
        StartCap = 2,
        EndCap = 4,
    }

    [Serializable]
    public struct RangeOfFloats
    {
        public float Minimum;
        public float Maximum;
    }

    [Serializable]
    public struct RangeOfIntegers
    {
        public int Minimum;
        public int Maximum;
    }
}
