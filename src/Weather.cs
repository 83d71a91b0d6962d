/*
 * Holds the current weather and fades lighting, shadow, fog distance and fog color between three
 * presets. It is a plain serializable class, so its coroutines run on WorldManager.Instance.
 * SetSunny, SetFog and SetDust each start SmoothW, and is_cor drops any request made while a fade
 * is running. A direct switch between fog and dust passes through sunny first by chaining the
 * second preset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    [System.Serializable]
    public class Weather
    {
        [HideInInspector]
        public EWeather weatherType;
        [HideInInspector]
        public float lightingScale = 1f;
        [HideInInspector]
        public float shadowScale = 1f;
        /// <summary>
        /// True while SmoothW runs; it is set and cleared only inside SmoothW.
        /// </summary>
        private bool is_cor = false;
        public WeatherSpec sunnySpec = new WeatherSpec(1f, 1.0f, 250f,
                new Color32(200, 235, 240, 255));
        public WeatherSpec fogSpec = new WeatherSpec(0.8f, 0.7f, 150f,
                new Color32(200, 235, 240, 255));
        public WeatherSpec dustSpec = new WeatherSpec(0.9f, 0.7f, 100f,
                new Color32(240, 235, 200, 255));

        public Weather()
        {

        }

        public void SetSunny()
        {
            if (!is_cor)
            {
                weatherType = EWeather.Sunny;
                WorldManager.Instance.StartCoroutine(SmoothW(sunnySpec));
            }
        }

        public void SetFog()
        {
            if (!is_cor)
            {
                if (weatherType == EWeather.Dust)
                {
                    // Fades to sunny first, and SmoothW then starts the fog fade itself. The
                    // switch therefore takes two full fades, about 20 seconds.
                    WorldManager.Instance.StartCoroutine(SmoothW(sunnySpec, fogSpec));
                }
                else
                {
                    WorldManager.Instance.StartCoroutine(SmoothW(fogSpec));
                }
                weatherType = EWeather.Fog;
            }
        }

        public void SetDust()
        {
            if (!is_cor)
            {
                if (weatherType == EWeather.Fog)
                {
                    WorldManager.Instance.StartCoroutine(SmoothW(sunnySpec, dustSpec));
                }
                else
                {
                    WorldManager.Instance.StartCoroutine(SmoothW(dustSpec));
                }
                weatherType = EWeather.Dust;
            }
        }

        IEnumerator SmoothW(WeatherSpec wc, WeatherSpec next_wc = null)
        {
            is_cor = true;
            // The deltas are fixed at the start, so 20 equal steps land on the target. For
            // example, a fog end of 250 heading to 150 gives d of 100 and steps of 5.
            float l = lightingScale - wc.lightingScale;
            float s = shadowScale - wc.shadowScale;
            float d = RenderSettings.fogEndDistance - wc.fogDistance;
            // For non-sunny targets the color fades first (20 steps of 0.2 seconds, 4 seconds),
            // then the values (20 steps of 0.3 seconds, 6 seconds). For sunny the order is
            // reversed.
            if (wc != sunnySpec)
            {
                for (int i = 0; i < 20; i++)
                {
                    RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, wc.fogColor, 0.1f);
                    yield return new WaitForSeconds(0.2f);
                }
                // Twenty 10 percent lerps still leave about 12 percent of the gap, so the color is
                // snapped to the target.
                RenderSettings.fogColor = wc.fogColor;
            }
            for (int i = 0; i < 20; i++)
            {
                lightingScale -= l / 20f;
                shadowScale -= s / 20f;
                RenderSettings.fogEndDistance -= d / 20f;
                yield return new WaitForSeconds(0.3f);
            }
            if (wc == sunnySpec)
            {
                for (int i = 0; i < 20; i++)
                {
                    RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, wc.fogColor, 0.1f);
                    yield return new WaitForSeconds(0.2f);
                }
                RenderSettings.fogColor = wc.fogColor;
            }
            lightingScale = wc.lightingScale;
            shadowScale = wc.shadowScale;
            RenderSettings.fogEndDistance = wc.fogDistance;
            // Cleared before any chained fade starts. That fade sets the flag again on its first
            // step.
            is_cor = false;
            if (wc == dustSpec)
            {
                // Dust particles show only after a dust fade completes, and every other fade hides
                // them. dustSpec.particle must be assigned.
                dustSpec.particle.gameObject.SetActive(true);
            }
            else
            {
                dustSpec.particle.gameObject.SetActive(false);
            }
            if (next_wc != null)
            {
                WorldManager.Instance.StartCoroutine(SmoothW(next_wc));
            }
            yield break;
        }

        [System.Serializable]
        public class WeatherSpec
        {
            public float lightingScale;
            public float shadowScale;
            public float fogDistance;
            public Color32 fogColor;
            /// <summary>
            /// Read only from dustSpec.
            /// </summary>
            public ParticleSystem particle;

            public WeatherSpec(float ls, float ss, float fd, Color32 fc)
            {
                lightingScale = ls;
                shadowScale = ss;
                fogDistance = fd;
                fogColor = fc;
            }
        }
    }
}
