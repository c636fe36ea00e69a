/*
 * Applies the configured render queue values to the listed renderers' materials when the object
 * starts.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{

    [System.Serializable]
    public class RenderQueue
    {
        public Renderer renderer;
        public int queue;
    }

    public RenderQueue[] renderer;

	void Start () {
        if (renderer != null && renderer.Length > 0)
        {
            for (int i = 0; i < renderer.Length; i++)
            {
                // Reading material gives this renderer its own material instance, so other users
                // of a shared material keep their queue.
                renderer[i].renderer.material.renderQueue = renderer[i].queue;
            }
        }
	}

    void Update()
    {
    }
}
