// Stands in for Unity's engine: the components, assets, input, logging, UI text and scene loading that the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual float reach => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float reach => radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override float reach => Math.Max(size.x, Math.Max(size.y, size.z)) / 2;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class Camera : Behaviour { }
    public class LODGroup : Component { }
    public class Texture2D : Object { }
    public class ScriptableObject : Object { }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true for good here; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public struct Color
    {
        /// <summary>
        /// This stub returns all-zero channels, not Unity's opaque red.
        /// </summary>
        public static Color red => new Color();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Input
    {
        internal static HashSet<string> released = new HashSet<string>();
        public static bool GetButtonUp(string buttonName) => released.Contains(buttonName);
        public static void ReleaseButton(string buttonName) => released.Add(buttonName);
    }

    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            // Objects are unloaded at once here, while Unity finishes loading the scene in the
            // next frame.
            foreach (var go in Engine.objects) go.destroyed = true;
            Engine.objects.Clear();
            active.name = sceneName;
        }
    }
}
