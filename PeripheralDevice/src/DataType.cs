/// <summary>
/// Labels data as shot, info or putting, with NONE as 3.
/// </summary>
public enum DataType
{
    SHOT_DATA = 0,
    INFO_DATA = 1,
    PUTTING_DATA = 2,
    NONE = 3,
}
