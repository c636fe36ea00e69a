/// <summary>
/// Properties a tween can drive: positions, single axes, scale, or color.
/// </summary>
public enum LeanProp
{
    position = 0,
    localPosition = 1,
    x = 2,
    y = 3,
    z = 4,
    localX = 5,
    localY = 6,
    localZ = 7,
    scale = 8,
    color = 9,
}
