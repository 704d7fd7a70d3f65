/*
 * Scrolls a water material's waves both in the editor and at runtime. Each frame it reads the wave
 * speed and scale from the shared material, multiplies them by a time value that grows by one
 * every 20 seconds, and writes the offsets back as _WaveOffset.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        private void Update()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }

            Material material = renderer.sharedMaterial;
            if (!material)
            {
                return;
            }

            Vector4 waveSpeed = material.GetVector("WaveSpeed");
            float waveScale = material.GetFloat("_WaveScale");

            float t = (Time.time/20.0f);
            Vector4 offset4 = waveSpeed * (t * waveScale);
	        // Wrapping keeps each offset within 0 to 1 as time grows; for example, 1.25 becomes
	        // 0.25.
	        Vector4 offsetClamped = new Vector4(
			    Mathf.Repeat (offset4.x, 1.0f),
                Mathf.Repeat (offset4.y, 1.0f),
                Mathf.Repeat (offset4.z, 1.0f),
			    Mathf.Repeat (offset4.w, 1.0f));
	        material.SetVector( "_WaveOffset", offsetClamped );
        }
    }
}
