// Stand-in for the Unity engine's data side: Resources (text assets from the Resources folder, blank
// placeholders for the prefabs and art this port does not have), Unity's serialization rules (used by
// Instantiate, the placeholders and JsonUtility), JsonUtility, PlayerPrefs, Application and SystemInfo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>A TextAsset from Resources/path.json or .txt (null when neither exists); anything
        /// else a blank placeholder named after the path's last part, one per path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                GameObject prefab = Load<GameObject>(path);
                return prefab == null ? null : prefab.GetComponent<T>();
            }
            string key = typeof(T).FullName + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset))
            {
                asset = Find(typeof(T), path);
                if (asset != null)
                {
                    loaded[key] = asset;
                }
            }
            return (T)asset;
        }

        static Object Find(Type type, string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                // Unity also loads text assets from other extensions such as .bytes, .csv and
                // .xml; this stub looks only for .json and then .txt, so a path with both gives
                // the .json file.
                foreach (string extension in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file))
                    {
                        return new TextAsset(File.ReadAllText(file)) { name = name };
                    }
                }
                return null;
            }
            return type == typeof(GameObject) ? Blanks.Prefab(name) : Blanks.Asset(type, name);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unity unloads assets that are no longer referenced, over time; this stub unloads
            // nothing, keeps every cached asset in loaded, and returns an operation that is
            // already done.
            return new AsyncOperation { isDone = true };
        }
    }

    /// <summary>The placeholders: blank objects that answer whatever the code asks of them. Array
    /// lengths come from Resources/ViewData.json.</summary>
    static class Blanks
    {
        static Dictionary<string, JToken> viewData;
        static int depth;

        /// <summary>A prefab asset (not in the scene) carrying the game's MonoBehaviour of its name.</summary>
        internal static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name, false) { blank = true };
            Type behaviour = Behaviour(name);
            if (behaviour != null)
            {
                go.AddComponent(behaviour);
            }
            return go;
        }

        /// <summary>The game's MonoBehaviour of that name, ignoring case.</summary>
        static Type Behaviour(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name))
                .SelectMany(Types)
                .FirstOrDefault(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.ContainsGenericParameters
                    && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        internal static Object Asset(Type type, string name)
        {
            Object asset = type.IsAbstract ? null : (Object)Serializer.New(type);
            if (asset != null)
            {
                asset.name = name;
            }
            return asset;
        }

        /// <summary>GetComponent's answer on a placeholder: a blank component added on first ask.</summary>
        internal static T Answer<T>(GameObject go)
        {
            if (go.blank && Object.Alive(go) && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                // Made once: asked again while inactive (GetComponentInChildren), it is the same one.
                foreach (T made in go.components.OfType<T>())
                {
                    return made;
                }
                return (T)(object)go.AddComponent(typeof(T));
            }
            return default(T);
        }

        internal static GameObject Child(GameObject owner, string name)
        {
            GameObject child = new GameObject(name, false) { blank = true, inScene = owner.inScene };
            child.transform.m_Parent = owner.transform;
            owner.transform.children.Add(child.transform);
            return child;
        }

        internal static void Fill(Component component)
        {
            component.OnBlank();
            FillFields(component, component.GetType(), component.gameObject);
            // A prefab's child components that its script looks for (view data "Type": ["Child", ...]).
            JToken children;
            if (ViewData().TryGetValue(component.GetType().Name, out children))
            {
                foreach (JToken child in children)
                {
                    if (child.Type == JTokenType.Object)
                    {
                        // {"tag": "T"}: the prefab's first child, blank, with that tag (a letter tile's touch area).
                        GameObject tagged = Child(component.gameObject, (string)child["tag"]);
                        tagged.tag = (string)child["tag"];
                        tagged.transform.SetSiblingIndex(0);
                        continue;
                    }
                    // "button:Method" is a button the prefab wires to the script's method (a persistent onClick).
                    string[] wired = ((string)child).Split(':');
                    if (wired.Length == 2)
                    {
                        GameObject button = Child(component.gameObject, wired[0]);
                        button.AddComponent<UI.Button>();
                        button.AddComponent<PersistentCall>().method = wired[1];
                        continue;
                    }
                    Child(component.gameObject, (string)child).AddComponent(Behaviour((string)child));
                }
            }
        }

        /// <summary>Gives the game's serialized fields blanks of their type.</summary>
        static void FillFields(object target, Type type, GameObject owner)
        {
            if (depth >= 8)
            {
                return;
            }
            depth++;
            try
            {
                // A field held inside another field's object ({"in": ...}) comes after the others.
                foreach (FieldInfo f in Serializer.Fields(type, false).OrderBy(f => Data(target.GetType(), f.Name) is JObject))
                {
                    if (f.DeclaringType.Assembly != typeof(Object).Assembly)
                    {
                        object value = f.GetValue(target);
                        JToken data = Data(target.GetType(), f.Name);
                        GameObject holder = owner;
                        if (data is JObject)
                        {
                            // {"in": "path"}: the prefab holds the field's object inside the owner's object at
                            // that path, e.g. a text in the area the code hides.
                            holder = owner.transform.Find((string)data["in"]).gameObject;
                            data = null;
                        }
                        // A serialized string takes the view data's value ("Type.field": "text"); a button's
                        // names the owner's method the prefab wires to its onClick ("Type.field": "Method");
                        // another component's names the subtype the prefab holds, "" none.
                        bool text = data != null && data.Type == JTokenType.String;
                        bool wired = text && f.FieldType == typeof(UI.Button);
                        string kind = text && !wired && typeof(Component).IsAssignableFrom(f.FieldType) ? (string)data : null;
                        if (kind == "")
                        {
                            continue;
                        }
                        object blank = f.FieldType == typeof(string) && text ? (string)data
                            : Blank(kind == null ? f.FieldType : Behaviour(kind), value, text ? null : (int?)data, f.Name, holder);
                        if (wired && value == null)
                        {
                            PersistentCall call = ((Component)blank).gameObject.AddComponent<PersistentCall>();
                            call.method = (string)data;
                            call.target = owner;
                        }
                        if (!ReferenceEquals(blank, value))
                        {
                            f.SetValue(target, blank);
                        }
                    }
                }
            }
            finally
            {
                depth--;
            }
        }

        static object Blank(Type type, object current, int? length, string name, GameObject owner)
        {
            if (type == typeof(string))
            {
                return current ?? "";
            }
            if (type.IsValueType)
            {
                return current;
            }
            Type element = Serializer.ElementType(type);
            if (element != null)
            {
                if (length == null)
                {
                    return current ?? Serializer.NewList(type, 0, null);
                }
                IList old = (IList)current;
                return Serializer.NewList(type, length.Value, i => Blank(element, old != null && i < old.Count ? old[i] : null, null, name + i, owner));
            }
            if (current != null)
            {
                if (!(current is Object))
                {
                    FillFields(current, type, owner);
                }
                return current;
            }
            // Each field's object sits in a container of its own, so code that hides a field's parent
            // hides only that container, as in the prefabs.
            if (type == typeof(GameObject))
            {
                return Child(Child(owner, name + " parent"), name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return type.IsAbstract ? null : Child(Child(owner, name + " parent"), name).AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Asset(type, name);
            }
            object instance = Serializer.New(type);
            if (instance != null)
            {
                FillFields(instance, type, owner);
            }
            return instance;
        }

        /// <summary>The view data's value for "Type.field", the type or one of its bases.</summary>
        internal static JToken Data(Type type, string field)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                JToken n;
                if (ViewData().TryGetValue(t.Name + "." + field, out n))
                {
                    return n;
                }
            }
            return null;
        }

        static Dictionary<string, JToken> ViewData()
        {
            if (viewData == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", "ViewData.json");
                viewData = File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(file))
                    : new Dictionary<string, JToken>();
            }
            return viewData;
        }
    }

    /// <summary>A placeholder button's persistent onClick call to its owner's method (kept by Instantiate).</summary>
    class PersistentCall : MonoBehaviour
    {
        internal string method;
        internal GameObject target;

        void Awake()
        {
            GameObject owner = target != null ? target : transform.parent.gameObject;
            GetComponent<UI.Button>().onClick.AddListener(() => owner.SendMessage(method, null));
        }
    }

    /// <summary>Unity's serialization rules: public or [SerializeField] instance fields, not
    /// [NonSerialized], of primitive, enum, string, engine object, [Serializable] type, or a
    /// one-level array or List of those.</summary>
    static class Serializer
    {
        static readonly Dictionary<(Type, bool), List<FieldInfo>> fields = new Dictionary<(Type, bool), List<FieldInfo>>();

        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }
            if (t.IsArray || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>The fields Unity serializes, base class first. For Instantiate (clone) an engine
        /// component's own state counts too; the object model's bookkeeping never does.</summary>
        internal static List<FieldInfo> Fields(Type type, bool clone)
        {
            List<FieldInfo> list;
            if (!fields.TryGetValue((type, clone), out list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || typeof(Transform).IsAssignableFrom(t))
                    {
                        continue;
                    }
                    bool engineState = clone && t.Assembly == typeof(Object).Assembly;
                    list.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsInitOnly && (engineState || !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))));
                }
                fields[(type, clone)] = list;
            }
            return list;
        }

        internal static object New(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor == null ? null : ctor.Invoke(null);
        }

        /// <summary>An array or List of the given length, element i from element(i) (null = the default).</summary>
        internal static IList NewList(Type type, int length, Func<int, object> element)
        {
            Type e = ElementType(type);
            IList list = type.IsArray ? Array.CreateInstance(e, length) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < length; i++)
            {
                object value = element(i) ?? (e.IsValueType ? Activator.CreateInstance(e) : null);
                if (type.IsArray)
                {
                    list[i] = value;
                }
                else
                {
                    list.Add(value);
                }
            }
            return list;
        }

        /// <summary>A serialized value copied for Instantiate; objects inside the copied tree map to the copy.</summary>
        internal static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (ElementType(type) != null)
            {
                IList from = (IList)value;
                return NewList(type, from.Count, i => Copy(from[i], map, depth + 1));
            }
            object copy = depth > 10 || !IsSerializable(type) ? null : New(type);
            if (copy == null)
            {
                return value;
            }
            foreach (FieldInfo f in Fields(type, false))
            {
                f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
            }
            return copy;
        }
    }

    /// <summary>Unity's JSON: serialized fields only, missing keys keep the constructor's values,
    /// no top-level arrays; ToJson writes null strings as "", null arrays as [] and null objects
    /// as default instances.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            JToken token;
            try
            {
                token = JToken.Parse(json ?? "");
            }
            catch (JsonReaderException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (!(token is JObject) || Serializer.ElementType(typeof(T)) != null)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return (T)Read(token, typeof(T), Make(typeof(T)));
        }

        // As in Unity, a type without a parameterless constructor is read into an object made without one.
        static object Make(Type type)
        {
            return Serializer.New(type) ?? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        static object Read(JToken token, Type type, object current)
        {
            if (token.Type == JTokenType.Null || typeof(Object).IsAssignableFrom(type))
            {
                return current;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                try
                {
                    return token.ToObject(type);
                }
                catch (Exception)
                {
                    return current;
                }
            }
            Type element = Serializer.ElementType(type);
            if (element != null)
            {
                JArray array = token as JArray;
                if (array == null)
                {
                    return current;
                }
                return Serializer.NewList(type, array.Count, i => Read(array[i], element, null));
            }
            JObject obj = token as JObject;
            object target = obj == null ? null : current ?? Make(type);
            if (target == null)
            {
                return current;
            }
            foreach (FieldInfo f in Serializer.Fields(type, false))
            {
                JToken value;
                if (obj.TryGetValue(f.Name, out value))
                {
                    f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
                }
            }
            return target;
        }

        public static string ToJson(object obj)
        {
            return obj == null ? "" : Write(obj, obj.GetType(), 0).ToString(Formatting.None);
        }

        static JToken Write(object value, Type type, int depth)
        {
            if (type == typeof(string))
            {
                return new JValue((string)value ?? "");
            }
            if (type.IsEnum)
            {
                return new JValue(Convert.ToInt64(value));
            }
            if (type.IsPrimitive)
            {
                return new JValue(value);
            }
            Type element = Serializer.ElementType(type);
            if (element != null)
            {
                JArray array = new JArray();
                foreach (object e in (IList)value ?? new object[0])
                {
                    array.Add(Write(e, element, depth + 1));
                }
                return array;
            }
            JObject obj = new JObject();
            value = value ?? (depth < 10 ? Serializer.New(type) : null);
            if (value != null)
            {
                foreach (FieldInfo f in Serializer.Fields(type, false))
                {
                    // This stub leaves fields holding engine objects out of the JSON, whereas
                    // Unity's JsonUtility writes such a reference as an object carrying its
                    // instanceID.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        obj[f.Name] = Write(f.GetValue(value), f.FieldType, depth + 1);
                    }
                }
            }
            return obj;
        }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != file)
                {
                    file = path;
                    values = new Dictionary<string, object>();
                    if (File.Exists(path))
                    {
                        foreach (JProperty p in JObject.Parse(File.ReadAllText(path)).Properties())
                        {
                            values[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value
                                : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
                        }
                    }
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // This stub writes to disk on every change, whereas Unity holds changes in memory
            // until Save or a normal exit.
            Save();
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public enum SystemLanguage
    {
        English = 10,
    }

    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH, else ./persistent-data; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "persistent-data" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// This stub returns a fixed value, whereas Unity returns the application identifier from
        /// the player settings.
        /// </summary>
        public static string identifier { get { return "com.example.puzzle"; } }
        /// <summary>
        /// This stub always answers English, whereas Unity reports the language of the device the
        /// player runs on.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static void OpenURL(string url)
        {
            // This stub only prints the address to the console, whereas Unity opens it in the
            // system's browser or handler.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // This stub only raises a flag for the host to act on, whereas Unity's Quit shuts the
            // player down.
            Host.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>A GUID made once and kept in the persistent-data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Only imported by the game (a namespace needs a type to be imported).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// This stub discards the old name and nothing in it reads that name, so values saved under
        /// a field's former name are not loaded, whereas Unity's serializer uses it to carry them
        /// over.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
