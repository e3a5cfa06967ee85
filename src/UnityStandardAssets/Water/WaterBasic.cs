/*
 * Scrolls the water waves by writing a time-based offset, wrapped to [0,1), into the shared
 * material every frame; it also runs in edit mode.
 */
using UnityEngine;



namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {

        void Update()
        {
            Renderer rend = GetComponent<Renderer>();
            if(!rend)
            {
                return;
            }

            // Uses sharedMaterial, so every renderer with this material gets the same offset.
            Material mat = rend.sharedMaterial;
            if(!mat)
            {
                return;
            }

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");

            float t = (Time.time / 20.0f);
            Vector4 waveOffset = waveSpeed * (t * waveScale);
            // Example: speed x 9, scale 0.1 and time 40 give t 2 and offset 1.8, which wraps to
            // 0.8.
            Vector4 wrappedOffset = new Vector4(Mathf.Repeat(waveOffset.x, 1), Mathf.Repeat(waveOffset.y, 1), Mathf.Repeat(waveOffset.z, 1), Mathf.Repeat(waveOffset.w, 1));

            mat.SetVector("_WaveOffset", wrappedOffset);

        }
    }
}
