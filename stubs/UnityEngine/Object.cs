// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour):
// a headless rebuild written for this project, not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public class Object
    {
        static int s_NextId;
        readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        public string name;

        public int GetInstanceID() { return m_Id; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.m_Destroyed, bn = (object)b == null || b.m_Destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_Destroyed; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_Destroyed; }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false, null); }
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t <= 0f) Engine.s_ToDestroy.Add(obj);
            else Engine.s_Timed.Add(new Engine.Timer { at = Time.time + t, action = () => Engine.DestroyNow(obj) });
        }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The flag goes on the root of whatever object is passed, so a child carries its whole
            // hierarchy across loads; Unity honours DontDestroyOnLoad only for root objects and
            // logs a warning for a child.
            if (go) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        internal string m_Scene;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset || Engine.s_BuildingAsset > 0;
            AttachComponent(new Transform());
            if (!m_IsAsset) Engine.Register(this);
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform && m_Components.Count > 0 && m_Components[0] is Transform)
            {
                Transform old = (Transform)m_Components[0];
                ((Transform)c).CopyFrom(old);
                m_Components[0] = c;
            }
            else if (c is Transform) m_Components.Insert(0, c);
            else m_Components.Add(c);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            var before = Engine.ActiveBehaviours(this);
            m_ActiveSelf = value;
            Engine.ActivationChanged(this, before);
        }

        public Component AddComponent(Type type)
        {
            if ((typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas)) && !(transform is RectTransform))
                AttachComponent(new RectTransform());
            if (type == typeof(Transform)) return transform;
            Component c = (Component)Activator.CreateInstance(type);
            AttachComponent(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string method, object value) { Messages.Send(new[] { this }, method, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { Messages.Send(new[] { this }, method, null, false, options); }
        public void SendMessage(string method, object value, SendMessageOptions options) { Messages.Send(new[] { this }, method, value, true, options); }
        public void BroadcastMessage(string method, SendMessageOptions options) { Messages.Send(Messages.Down(this), method, null, false, options); }

        /// Finds an active object by name, or by a path of names separated by '/'.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.transform.parent != null || go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1)
                foreach (GameObject go in Engine.AllObjects())
                    if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined just gives null here (or an empty array from
        /// FindGameObjectsWithTag), unlike Unity, which throws a UnityException for a tag missing
        /// from the tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public new string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.GetComponents<T>());
            foreach (Transform child in t.m_Children.ToArray()) Collect(child, list, includeInactive);
        }
        public void SendMessage(string method, object value) { m_GameObject.SendMessage(method, value); }
        public void BroadcastMessage(string method, SendMessageOptions options) { m_GameObject.BroadcastMessage(method, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null) Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }
}
