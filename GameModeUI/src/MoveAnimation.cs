using UnityEngine;

/// <summary>
/// Slides a screen's local position from the first position to the last one.
/// </summary>
public class MoveAnimation : IAnimation
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Vector3 firstPos;
    [SerializeField]
    private Vector3 lastPos;

    public void SetPosition(Vector3 first, Vector3 last)
    {
        firstPos = first;
        lastPos = last;
    }

    protected override void Apply(float t)
    {
        (target != null ? target : transform).localPosition = Vector3.Lerp(firstPos, lastPos, t);
    }
}
