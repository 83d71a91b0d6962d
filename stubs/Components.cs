// Stand-in for the game engine (UnityEngine): camera, light, animator, animation, audio, particles,
// renderer, render settings and the art holders (Sprite, Material, AudioClip), as the project's
// scripts use them. There is no rendering or sound: these keep what they are given.
// Written from the callers, not from the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class ParticleSystem : Component { }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in World.components)
                {
                    if (c is Camera cam && cam.Usable && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public float shadowStrength = 1;
    }

    public static class RenderSettings
    {
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
        public static float fogEndDistance = 300;
    }

    /// <summary>Keeps the parameters it is given.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Animation : Behaviour
    {
        string playing;

        public void CrossFade(string animation) { playing = animation; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
