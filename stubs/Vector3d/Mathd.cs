// Stand-in for the double-precision maths helper (Mathd) that comes with the Vector3d script.
public static class Mathd
{
    public static int Abs(int value) { return value < 0 ? -value : value; }
}
