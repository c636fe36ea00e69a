using UnityEngine;

/// <summary>
/// What the ball hit and how: the other object's name, the ball's velocity and spin, and the point.
/// </summary>
public class CollisionInfo
{
    public string name;
    public Vector3 velocity;
    public Vector3 spin;
    public Vector3 point;

    public CollisionInfo(string name, Vector3 velocity, Vector3 spin, Vector3 point)
    {
        this.name = name;
        this.velocity = velocity;
        this.spin = spin;
        this.point = point;
    }
}
