// Stand-in for the Unity engine modules the game touches: Time, Input, Screen, Debug, the attributes,
// the assets (Sprite, Texture2D, TextAsset, AudioClip, Material, AssetBundle), the inert rendering,
// audio and animation components, IMGUI, and the Android Java bridge (which only logs here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// In this stub this is always the same as deltaTime, since there is no time scale, whereas
        /// Unity's value ignores Time.timeScale.
        /// </summary>
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)Host.time; } }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>Mouse and keys as the host sets them (Host.SetMouse, Host.PressKey).</summary>
    public static class Input
    {
        static bool held, pressed, released, nextHeld, nextPressed, nextReleased;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always read false, unlike in Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && released; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void Set(Vector3 position, bool down)
        {
            mousePosition = position;
            nextPressed |= down && !nextHeld;
            nextReleased |= !down && nextHeld;
            nextHeld = down;
        }

        internal static void Press(KeyCode key)
        {
            nextKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            held = nextHeld;
            pressed = nextPressed;
            released = nextReleased;
            nextPressed = nextReleased = false;
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void EndFrame()
        {
            pressed = released = false;
            keys.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>Log goes to stderr, as the player's log would.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        internal static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    public class Texture : Object
    {
        internal Texture() { }

        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        Texture2D() { }
    }

    public sealed class Sprite : Object
    {
        internal Texture2D texture;

        Sprite() { }

        internal Sprite(string name)
        {
            this.name = name;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here, and the sprite takes its name from the texture;
            // Unity cuts the sprite from the rect and uses the pivot.
            return new Sprite(texture.name) { texture = texture };
        }
    }

    public sealed class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
    }

    public sealed class Material : Object
    {
        internal Material() { }

        public Color color { get; set; } = Color.white;
    }

    /// <summary>Found in the streaming assets folder; its assets are placeholders, as Resources' are.</summary>
    public sealed class AssetBundle : Object
    {
        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Resources.Load<T>(name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored here; in Unity, passing true also destroys the assets loaded
            // from the bundle.
            destroyed = true;
        }
    }

    /// <summary>Screen points are world points here.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Host.ActiveObjects())
                {
                    foreach (Camera camera in go.components.OfType<Camera>())
                    {
                        if (camera.enabled && go.tag == "MainCamera")
                        {
                            return camera;
                        }
                        first = first ?? camera;
                    }
                }
                // With no enabled camera tagged MainCamera, this falls back to the first camera
                // found, even a disabled one; Unity returns null in that case.
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Renderer : Component
    {
        Material m_Material;

        public Material material { get { return m_Material ?? (m_Material = new Material { name = name }); } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; internal set; }

        internal override void OnBlank()
        {
            sprite = new Sprite(gameObject.name.Replace("(Clone)", ""));
        }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float widthMultiplier { get; set; } = 1;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, this.positions, Math.Min(positions.Length, this.positions.Length));
        }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color color = Color.white;

        public void SetColor(Color color)
        {
            this.color = color;
        }
    }

    /// <summary>Plays nothing; remembers the state it was told to play.</summary>
    public sealed class Animator : Behaviour
    {
        string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    /// <summary>Silent: keeps its settings and whether it is playing.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Pause or Stop, because no clip ever ends here; in Unity it
        /// turns false when a clip that does not loop finishes.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class GUILayoutOption { }

    /// <summary>Immediate-mode GUI: nothing is drawn, so no button is ever clicked.</summary>
    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
    }

    /// <summary>No Java here: the bridge logs each call.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJava: " + className + "." + fieldName + " (no Java runtime)");
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava: " + className + "." + methodName + "(" + string.Join(", ", args) + ") (no Java runtime)");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
