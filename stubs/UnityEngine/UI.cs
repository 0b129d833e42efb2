// Stand-in for the Unity engine's events (UnityEvent, UnityAction), event system and UI
// components (Canvas, Text, Image, Button, Toggle, ...): headless, written for this project.
// Nothing is drawn; the host prints the values (stubs/Player "show").
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// A listener wired in the inspector (scene and prefab files): a target object and a method name,
    /// with the inspector's fixed argument when the method takes one (a value, or an object path).
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method = "";
        public string argument = "";
        public Object objectArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] protected List<Delegate> m_Calls = new List<Delegate>();

        protected void Fire(object[] args)
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
            {
                if (p.target == null) continue;
                object target = p.target;
                MethodInfo m = null;
                var candidates = target is GameObject ? new List<object>(((GameObject)target).GetComponents<Component>()) : new List<object> { target };
                foreach (object c in candidates)
                {
                    m = Engine.FindMethod(c.GetType(), p.method, Fixed(p) ? 1 : args.Length) ?? Engine.FindMethod(c.GetType(), p.method, 0);
                    if (m != null) { target = c; break; }
                }
                if (m == null) { Debug.LogError("Missing method " + p.method + " on " + p.target.name); continue; }
                object[] a = args;
                if (Fixed(p) && m.GetParameters().Length == 1)
                {
                    Type pt = m.GetParameters()[0].ParameterType;
                    object o = p.objectArgument is GameObject && typeof(Component).IsAssignableFrom(pt) ? ((GameObject)p.objectArgument).GetComponent(pt) : p.objectArgument;
                    a = new[] { p.objectArgument != null ? o : Convert.ChangeType(p.argument, pt, System.Globalization.CultureInfo.InvariantCulture) };
                }
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : a); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            foreach (Delegate d in (m_Calls ?? new List<Delegate>()).ToArray()) d.DynamicInvoke(args);
        }
        static bool Fixed(PersistentCall p) { return p.argument != "" || p.objectArgument != null; }
        protected void Add(Delegate d) { (m_Calls ?? (m_Calls = new List<Delegate>())).Add(d); }
        protected void Remove(Delegate d) { if (m_Calls != null) m_Calls.Remove(d); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// This stub's UnityEvent offers only AddListener and Invoke. Unity's also has
        /// RemoveListener and RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { Fire(new object[0]); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Fire(new object[] { arg0 }); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class EventSystem : UIBehaviour { }
    public struct RaycastResult { public Vector2 screenPosition; }
    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast;
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
        public float referencePixelsPerUnit = 100f;
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public float Alpha = 1f;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// Fades at once: the host shows the target alpha.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Alpha = alpha; }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled }
        public Sprite sprite;
        public Type type;
        float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        /// <summary>
        /// When targetGraphic is not an Image, this stub falls back to the Image component on the
        /// same object. Unity's Selectable.image returns targetGraphic as Image, or null.
        /// </summary>
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
        public virtual void OnPointerDown(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// The eventData argument is ignored, so any click fires onClick. Unity's Button acts only
        /// on a left-button click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        [SerializeField] bool m_IsOn = true;
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // In a group turning one on turns the others off; the last one on stays on unless switching off is allowed.
                bool otherOn = false;
                if (group != null) foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t != this && t.group == group && t.m_IsOn) { if (value) t.isOn = false; else otherOn = true; }
                if (!value && group != null && !group.allowSwitchOff && !otherOn) m_IsOn = true;
                onValueChanged.Invoke(m_IsOn);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
    }
    public class ToggleGroup : UIBehaviour { public bool allowSwitchOff; }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text
        {
            get { return m_Text; }
            set { string v = value ?? ""; if (v == m_Text) return; m_Text = v; onValueChanged.Invoke(v); }
        }
    }

    public class ScrollRect : UIBehaviour { }
}
