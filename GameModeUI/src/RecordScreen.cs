/*
 * Replaces the renderer's material with a fresh copy on Awake, so texture swaps affect only this
 * object.
 */
using UnityEngine;

public class RecordScreen : MonoBehaviour {
    private void Awake()
    {
        Renderer ren = this.gameObject.GetComponent<Renderer>();
        if (null != ren)
        {
            Material mat = new Material(ren.material);
            ren.material = mat;
        }
    }
}
