/*
 * Cycles the renderer's shared material through the array, advancing one entry every
 * changeInterval seconds.
 */
using UnityEngine;

namespace DigitalRuby.FastLineRenderer
{
    public class ExampleSwapMaterials : MonoBehaviour
    {
        public Material[] materials;
        public float changeInterval = 0.33f;

        public Renderer rend;

        // Use this for initialization
        void Start()
        {
            rend = GetComponent<Renderer>();
            rend.enabled = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (materials.Length == 0)
            {
                return;
            }
            // The step count wraps over the array: at 1.0 s with 0.33 s per step, floor(3.03) = 3,
            // which is 0 for three materials.
            int index = Mathf.FloorToInt(Time.time / changeInterval);
            index = index % materials.Length;
            rend.sharedMaterial = materials[index];
        }
    }
}
