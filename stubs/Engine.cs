// Stand-in for the rest of the Unity engine that the game's scripts call: time, input, logging,
// saved settings, camera, lights, materials, particles and sound. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Alpha1 = 49, Alpha2 = 50, U = 117 }

    public struct Touch { }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static Touch[] touches => new Touch[0];
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void Break() { Console.WriteLine("Debug.Break"); }
    }

    // Kept in memory only.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class Camera : Behaviour
    {
        // The camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.GetComponent<Camera>() is Camera camera) return camera;
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static float ambientIntensity = 1f;
        public static Color fogColor;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture value) ? value : null;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool isVisible => true;
    }

    public class ParticleSystem : Component
    {
        MinMaxCurve emissionRate;

        public EmissionModule emission => new EmissionModule { system = this };

        // Setting the module's rate sets the system's.
        public struct EmissionModule
        {
            internal ParticleSystem system;

            public MinMaxCurve rate { get => system.emissionRate; set => system.emissionRate = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }

    public class AudioSource : Behaviour { }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager { }
}

namespace UnityEngine.UI
{
    // Stand-ins for the engine's UI components: they hold what the scripts set and read.
    public class Slider : MonoBehaviour
    {
        public float value;
        public float minValue;
        public float maxValue = 1f;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1f;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    // Stand-in for the cross-platform input of the engine's standard assets: the on-screen stick
    // sets an axis and the scripts read it.
    public static class CrossPlatformInputManager
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
