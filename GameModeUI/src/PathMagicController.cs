/*
 * Exposes one scene PathMagic component through static methods, using a static reference that
 * Awake sets and OnDestroy clears. Every method does nothing while no reference is held. If
 * several instances exist, the one that ran Awake last replaces the reference, and destroying any
 * of them clears it.
 */
using UnityEngine;

public class PathMagicController : MonoBehaviour
{
    [SerializeField]
    private Jacovone.PathMagic pathMagic;

    private static PathMagicController instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public static void SetEndCallback(System.Action callback)
    {
        if (null == instance) return;

        instance.pathMagic.EndCallback = callback;
    }

    /// <summary>
    /// Starts only when not already playing, and Stop below only acts when playing.
    /// </summary>
    public static void Play()
    {
        if (null == instance) return;

        if (false == instance.pathMagic.isPlaying) instance.pathMagic.Play();
    }

    public static void Stop()
    {
        if (null == instance) return;

        if (true == instance.pathMagic.isPlaying) instance.pathMagic.Stop();
    }

    public static void ActivePathMagic(bool onOff)
    {
        if (null == instance) return;

        instance.pathMagic.gameObject.SetActive(onOff);
    }
}
