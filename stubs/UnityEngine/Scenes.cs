// Stand-in for the Unity engine's scenes, prefabs, Resources and Instantiate: scenes and prefabs
// are read from the plain JSON files src/Scenes.json and src/Resources/Prefabs.json (format in
// the README). A headless rebuild written for this project, not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
    }

    public static class SceneManager
    {
        internal static string s_Active;

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            // Outside a frame the scene loads at once, before LoadScene returns, and inside a
            // frame it is deferred; Unity always defers the load to the next frame.
            if (!Engine.InFrame) { LoadNow(name, mode == LoadSceneMode.Additive); return; }
            Engine.s_PendingScene = name;
            Engine.s_PendingAdditive = mode == LoadSceneMode.Additive;
        }
        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.s_PendingScene = name;
            Engine.s_PendingAdditive = mode == LoadSceneMode.Additive;
            Engine.s_PendingOp = op;
            return op;
        }
        public static bool UnloadScene(string name)
        {
            Engine.ClearScene(name);
            // Reports success even for a name that is not loaded, where Unity's UnloadScene
            // returns false when the scene could not be unloaded.
            return true;
        }

        internal static void LoadNow(string name, bool additive)
        {
            JsonElement roots;
            if (!Loader.Scenes().TryGetValue(name, out roots)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            Console.WriteLine("[Engine] load scene " + name + (additive ? " (additive)" : ""));
            string previous = s_Active;
            if (!additive)
            {
                Engine.ClearScene(null);
                Time.timeSinceLevelLoad = 0;
            }
            s_Active = name;
            Loader.BuildScene(roots);
            if (additive && previous != null) s_Active = previous;
        }
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Loader.Load(path, null); }
        public static T Load<T>(string path) where T : Object { return (T)Loader.Load(path, typeof(T)); }
    }

    internal static class Loader
    {
        static Dictionary<string, JsonElement> s_Scenes, s_Prefabs;
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Type[] s_Art = { typeof(Sprite), typeof(AudioClip), typeof(Texture), typeof(Material), typeof(RuntimeAnimatorController), typeof(Shader), typeof(PhysicMaterial) };

        internal static string Root { get { return AppContext.BaseDirectory; } }

        static Dictionary<string, JsonElement> Read(string file)
        {
            var opts = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            if (!File.Exists(file)) return new Dictionary<string, JsonElement>();
            return JsonDocument.Parse(File.ReadAllText(file), opts).RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value);
        }
        internal static Dictionary<string, JsonElement> Scenes() { return s_Scenes ?? (s_Scenes = Read(Path.Combine(Root, "Scenes.json"))); }
        static Dictionary<string, JsonElement> Prefabs() { return s_Prefabs ?? (s_Prefabs = Read(Path.Combine(Root, "Resources", "Prefabs.json"))); }

        static string PrefabKey(string path)
        {
            if (Prefabs().ContainsKey(path)) return path;
            foreach (string k in Prefabs().Keys)
                if (k.Contains("*") && Regex.IsMatch(path, "^" + string.Join(".*", k.Split('*').Select(Regex.Escape)) + "$")) return k;
            return null;
        }

        internal static Object Load(string path, Type type)
        {
            Object cached;
            string cacheKey = path + "|" + (type == null ? "" : type.Name);
            if (s_Assets.TryGetValue(cacheKey, out cached)) return cached;
            Object result = null;
            bool wantsObject = type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = wantsObject ? PrefabKey(path) : null;
            if (key != null)
            {
                GameObject asset;
                Object a;
                if (s_Assets.TryGetValue(path + "|", out a)) asset = (GameObject)a;
                else
                {
                    asset = BuildPrefab(path.Substring(path.LastIndexOf('/') + 1), Prefabs()[key]);
                    s_Assets[path + "|"] = asset;
                }
                result = type == null || type == typeof(Object) || type == typeof(GameObject) ? (Object)asset : asset.GetComponent(type);
            }
            else if (type == null || type == typeof(Object) || type == typeof(TextAsset))
            {
                string dir = Path.Combine(Root, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) result = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            else if (s_Art.Any(t => t.IsAssignableFrom(type) || type.IsAssignableFrom(t)) && !type.IsAbstract)
                result = Blank(type, Path.GetFileName(path));
            if (result != null) s_Assets[cacheKey] = result;
            return result;
        }

        internal static Object Blank(Type type, string name)
        {
            Object o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

        static GameObject BuildPrefab(string name, JsonElement spec)
        {
            Engine.s_BuildingAsset++;
            try
            {
                var pending = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(spec, null, pending, name);
                Bind(new[] { root }, pending);
                return root;
            }
            finally { Engine.s_BuildingAsset--; }
        }

        internal static void BuildScene(JsonElement roots)
        {
            var built = new List<GameObject>();
            var pending = new List<KeyValuePair<Component, JsonElement>>();
            Engine.s_Suspend++;
            try
            {
                foreach (JsonElement spec in roots.EnumerateArray()) built.Add(Build(spec, null, pending, null));
                Bind(built, pending);
            }
            finally { Engine.s_Suspend--; }
            foreach (GameObject go in built) if (go) Engine.Activate(go);
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            try { Assembly.Load("Game"); } catch (Exception) { }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type x in SafeTypes(a))
                    if ((x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            s_Types[name] = t;
            return t;
        }
        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
        }

        static Vector3 Vec(JsonElement spec, string name, Vector3 def)
        {
            JsonElement v;
            if (!spec.TryGetProperty(name, out v)) return def;
            float[] f = v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray();
            return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
        }

        static GameObject Build(JsonElement spec, Transform parent, List<KeyValuePair<Component, JsonElement>> pending, string name)
        {
            JsonElement v;
            GameObject go = new GameObject(name ?? (spec.TryGetProperty("name", out v) ? v.GetString() : "GameObject"));
            if (spec.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (spec.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (spec.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            if (spec.TryGetProperty("components", out v))
                foreach (JsonProperty c in v.EnumerateObject())
                {
                    Type t = FindType(c.Name);
                    if (t == null) { Debug.LogError("Missing component type " + c.Name + " on " + go.name); continue; }
                    Component comp = t == typeof(Transform) ? go.transform : go.GetComponent(t) != null && t == typeof(RectTransform) ? go.transform : go.AddComponent(t);
                    pending.Add(new KeyValuePair<Component, JsonElement>(comp, c.Value));
                }
            go.transform.localPosition = Vec(spec, "position", Vector3.zero);
            go.transform.localRotation = Quaternion.Euler(Vec(spec, "rotation", Vector3.zero));
            go.transform.localScale = Vec(spec, "scale", Vector3.one);
            if (spec.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) Build(child, go.transform, pending, null);
            return go;
        }

        /// Sets the components' values, then binds each reference left null to the first
        /// descendant of that name, or to a new blank child (a blank asset for art).
        static void Bind(IList<GameObject> roots, List<KeyValuePair<Component, JsonElement>> pending)
        {
            Func<Type, string, Object> refs = (type, path) =>
            {
                if (path.StartsWith("res:")) return Load(path.Substring(4), type);
                GameObject target = null;
                if (path == "") target = roots[0];
                else
                {
                    string[] parts = path.Split(new[] { '/' }, 2);
                    if (roots.Count == 1 && roots[0].m_IsAsset) { Transform t = roots[0].transform.Find(path); target = t ? t.gameObject : null; }
                    else
                        foreach (GameObject r in roots)
                            if (r.name == parts[0]) { Transform t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]); if (t) { target = t.gameObject; break; } }
                }
                if (target == null) { Debug.LogError("Reference not found: " + path); return null; }
                return Pick(target, type);
            };
            foreach (var p in pending)
                if (p.Value.ValueKind == JsonValueKind.Object) Serial.Overwrite(p.Key, p.Value, refs);
            foreach (var p in pending)
                if (p.Key.GetType().Assembly != typeof(Object).Assembly) Fill(p.Key, p.Key.gameObject, 0);
        }

        static Object Pick(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component c = go.GetComponent(type);
            if (c == null && !type.IsAbstract) c = go.AddComponent(type);
            return c;
        }

        static void Fill(object target, GameObject owner, int depth)
        {
            // Filling stops below the fifth level of nested values, while Unity's serializer goes
            // down ten levels.
            if (depth > 4) return;
            foreach (FieldInfo f in Serial.Fields(target.GetType()))
            {
                object v = f.GetValue(target);
                Type t = f.FieldType;
                bool engineType = t.Assembly == typeof(Object).Assembly;
                if (t == typeof(string)) { if (v == null) f.SetValue(target, ""); }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    if (v is Object && (Object)v != null || f.IsDefined(typeof(HideInInspector), true)) continue;
                    // Unity leaves an unassigned reference field null; here the same-named
                    // descendant is searched breadth-first, so the shallowest match wins over a
                    // deeper one met earlier in child order.
                    Transform found = Descendant(owner.transform, f.Name);
                    if (found != null) f.SetValue(target, Pick(found.gameObject, t));
                    else if (!engineType) continue;
                    else if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
                    {
                        if (t.IsAbstract) continue;
                        GameObject child = new GameObject(f.Name);
                        child.m_Scene = owner.m_Scene;
                        child.transform.m_Parent = owner.transform;
                        owner.transform.m_Children.Add(child.transform);
                        f.SetValue(target, Pick(child, t));
                    }
                    else if (!t.IsAbstract && t != typeof(Object)) f.SetValue(target, Blank(t, f.Name));
                }
                else if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    if (v == null) f.SetValue(target, v = Serial.MakeList(t, et, new List<object>()));
                    if (!et.IsValueType && !typeof(Object).IsAssignableFrom(et) && et != typeof(string))
                        foreach (object o in (IList)v) if (o != null) Fill(o, owner, depth + 1);
                }
                else if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Events.UnityEventBase).IsAssignableFrom(t))
                {
                    if (v == null) f.SetValue(target, v = Serial.Create(t));
                    Fill(v, owner, depth + 1);
                }
                else if (v == null && typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(target, Serial.Create(t));
            }
        }

        static Transform Descendant(Transform t, string name)
        {
            var queue = new Queue<Transform>(t.m_Children);
            while (queue.Count > 0)
            {
                Transform x = queue.Dequeue();
                if (x.gameObject.name == name) return x;
                foreach (Transform c in x.m_Children) queue.Enqueue(c);
            }
            return null;
        }
    }

    /// Instantiate: a deep copy of the object tree; serialized fields are copied and references
    /// inside the copied tree point at the copies.
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            Engine.s_Suspend++;
            try
            {
                copy = CopyTree(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (at != null) { copy.transform.position = at.Item1; copy.transform.rotation = at.Item2; }
            }
            finally { Engine.s_Suspend--; }
            Engine.Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            foreach (Component c in src.m_Components)
            {
                Component n;
                if (c is Transform)
                {
                    if (c is RectTransform) go.AddComponent<RectTransform>();
                    n = go.transform;
                    n.transform.localPosition = ((Transform)c).localPosition;
                    n.transform.localRotation = ((Transform)c).localRotation;
                    n.transform.localScale = ((Transform)c).localScale;
                    if (c is RectTransform) { var r = (RectTransform)n; var o = (RectTransform)c; r.sizeDelta = o.sizeDelta; r.anchorMin = o.anchorMin; r.anchorMax = o.anchorMax; r.pivot = o.pivot; }
                }
                else
                {
                    n = (Component)Activator.CreateInstance(c.GetType());
                    if (n is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
                    go.AttachComponent(n);
                    Engine.ComponentAdded(n);
                }
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serial.Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        static object Copy(object v, Type t, Dictionary<Object, Object> map)
        {
            if (v == null || t.IsValueType || v is string) return v;
            if (v is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)v, out mapped) ? mapped : v;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return Serial.MakeList(t, et, ((IList)v).Cast<object>().Select(o => Copy(o, et, map)).ToList());
            }
            object n = Serial.Create(v.GetType());
            CopyFields(v, n, map);
            return n;
        }
    }
}
