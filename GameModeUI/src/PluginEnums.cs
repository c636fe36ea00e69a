/// <summary>
/// Plugin options: what follows a fade-out, terrain scope for changes, and which colliders are
/// passed through.
/// </summary>
public enum ActionAfterFadeOut
{
    REMOVE_COMPONENT = 0,
    DISABLE_OBJECT = 1,
    REMOVE_OBJECT = 2,
}

public enum ApplyChanges
{
    Terrain = 0,
    TerrainArea = 1,
    AllTerrainAreas = 2,
}

public enum FallThroughColliders
{
    InThisObject = 0,
    InThisObjectAndChildren = 1,
    NoneOrManual = 2,
}
