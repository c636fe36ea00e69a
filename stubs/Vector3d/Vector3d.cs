// Stand-in for the community double-precision vector (Vector3d) that the Velvania plug-in uses.
using System;

public struct Vector3d
{
    public double x, y, z;

    public Vector3d(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3d zero => new Vector3d(0, 0, 0);
    public static Vector3d up => new Vector3d(0, 1, 0);

    public double magnitude => Math.Sqrt(x * x + y * y + z * z);

    public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3d operator -(Vector3d a) { return new Vector3d(-a.x, -a.y, -a.z); }
    public static Vector3d operator *(Vector3d a, double d) { return new Vector3d(a.x * d, a.y * d, a.z * d); }

    /// <summary>
    /// Turns current towards target by at most maxRadiansDelta and changes its length towards the
    /// target's by at most maxMagnitudeDelta.
    /// </summary>
    public static Vector3d RotateTowards(Vector3d current, Vector3d target, float maxRadiansDelta, float maxMagnitudeDelta)
    {
        double from = current.magnitude, to = target.magnitude;
        if (from == 0 || to == 0)
            return current + (target - current) * Math.Min(1, maxMagnitudeDelta / Math.Max((target - current).magnitude, 1e-12));
        Vector3d a = current * (1 / from), b = target * (1 / to);
        double cos = Math.Max(-1, Math.Min(1, a.x * b.x + a.y * b.y + a.z * b.z));
        double angle = Math.Acos(cos);
        double length = from + Math.Max(-maxMagnitudeDelta, Math.Min(maxMagnitudeDelta, to - from));
        if (angle <= maxRadiansDelta || angle < 1e-12)
            return b * length;
        // The unit vector in the plane of a and b that is perpendicular to a.
        Vector3d ortho = b - a * cos;
        ortho = ortho * (1 / ortho.magnitude);
        return (a * Math.Cos(maxRadiansDelta) + ortho * Math.Sin(maxRadiansDelta)) * length;
    }
}
