/*
 * Base for the per-mode scene managers. SceneLoader calls LoadedAllScenes once the map scene has
 * loaded.
 */
using UnityEngine;

public abstract class IScene : MonoBehaviour
{
    public abstract void LoadedAllScenes();
}
