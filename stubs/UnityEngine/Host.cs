// Stand-in for the device and the engine's input and event system: the host commands that
// stubs/Player reads (one a line) and that tests give, each answered with what it did.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static void Frames(int n) { for (int i = 0; i < n && !Engine.Quitting; i++) Engine.Frame(); }

        /// Runs one command line and returns what it printed.
        public static string Run(string line)
        {
            string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return "";
            try
            {
                switch (a[0])
                {
                    case "frames": Frames(int.Parse(a[1])); return "ran " + a[1] + " frames";
                    case "seconds": Frames((int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) * 60)); return "ran " + a[1] + " s";
                    case "tap": return Tap(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
                    case "key": return Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    case "click": return Click(a[1]);
                    case "send": return Send(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
                    case "trigger": return Trigger(a[1], a[2]);
                    case "pause": Engine.Pause(true); Frames(1); return "paused";
                    case "resume": Engine.Pause(false); Frames(1); return "resumed";
                    case "quit": Engine.Quit(); return "quit";
                    case "show": return Show(a.Length > 1 ? a[1] : null);
                    case "scene": return "scene " + SceneManagement.SceneManager.GetActiveScene().name;
                    default: return "unknown command " + a[0];
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException)) { return "error: " + e.Message; }
        }

        static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) throw new ArgumentException("no active object " + path);
            return go;
        }

        static string Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.MouseDown[0] = true;
            Frames(1);
            Input.ClearFrame();
            Input.MouseUp[0] = true;
            Frames(1);
            Input.ClearFrame();
            return "tapped " + x + " " + y;
        }

        static string Key(KeyCode k)
        {
            Input.KeysDown.Add(k);
            Frames(1);
            Input.ClearFrame(); Input.KeysUp.Add(k);
            Frames(1);
            Input.ClearFrame();
            return "key " + k;
        }

        static string Click(string path)
        {
            GameObject go = Find(path);
            Button b = go.GetComponent<Button>();
            Toggle t = go.GetComponent<Toggle>();
            if (b == null && t == null) return "no Button or Toggle at " + path;
            if (!(b != null ? b.interactable : t.interactable)) return "not interactable: " + path;
            // The click goes straight to the component with no event-system raycast, so a Button
            // or Toggle covered by other UI still receives it, which a real tap through Unity's
            // EventSystem would not do.
            if (b != null) b.OnPointerClick(null); else t.OnPointerClick(null);
            Frames(1);
            return "clicked " + path + (t != null ? " (isOn " + t.isOn + ")" : "");
        }

        static string Send(string path, string method, string arg)
        {
            GameObject go = Find(path);
            bool animationEvents = go.GetComponent<Animator>() != null;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), method, arg == null ? 0 : 1);
                if (m == null || !(m.IsPublic || animationEvents)) continue;
                object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
                object r;
                try { r = m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); r = null; }
                if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
                Frames(1);
                return "sent " + method + " to " + path;
            }
            return "no method " + method + " on " + path;
        }

        static object Convert(string arg, Type t)
        {
            if (t == typeof(string)) return arg;
            if (t == typeof(bool)) return bool.Parse(arg);
            if (t.IsEnum) return Enum.Parse(t, arg, true);
            if (t == typeof(GameObject)) return Find(arg);
            if (typeof(Component).IsAssignableFrom(t)) return Find(arg).GetComponent(t);
            return System.Convert.ChangeType(double.Parse(arg, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
        }

        static string Trigger(string path, string other)
        {
            GameObject a = Find(path), b = Find(other);
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            Engine.StartPending();
            // OnTriggerEnter is sent to both objects whatever their colliders and rigidbodies are,
            // and a missing collider is passed as null, whereas Unity sends it only when a trigger
            // collider and a Rigidbody are involved and never passes null.
            foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>()) Engine.Call(mb, "OnTriggerEnter", ca);
            foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>()) Engine.Call(mb, "OnTriggerEnter", cb);
            Frames(1);
            return "trigger " + path + " entered " + other;
        }

        /// The screen as text: active objects, their components, Text contents and Image fill.
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path != null) Describe(Find(path).transform, 0, sb);
            else foreach (GameObject go in Engine.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) Describe(go.transform, 0, sb);
            return sb.ToString().TrimEnd();
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
            var names = t.gameObject.m_Components.Where(c => !(c is Transform) && (!(c is Behaviour) || ((Behaviour)c).enabled)).Select(c => c.GetType().Name).ToArray();
            if (names.Length > 0) sb.Append(" [").Append(string.Join(", ", names)).Append(']');
            if (t.localRotation != Quaternion.identity) sb.Append(" rot=").Append(t.localEulerAngles);
            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "") sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            TextMesh mesh = t.GetComponent<TextMesh>();
            if (mesh != null && mesh.text != "") sb.Append(" \"").Append(mesh.text.Replace("\n", "\\n")).Append('"');
            Image image = t.GetComponent<Image>();
            if (image != null && image.enabled && (image.fillAmount < 1f || image.type == Image.Type.Filled)) sb.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            if (image != null && image.sprite != null && image.enabled) sb.Append(" sprite=").Append(image.sprite.name);
            Graphic graphic = t.GetComponent<Graphic>();
            if (graphic != null && graphic.enabled && graphic.Alpha < 1f) sb.Append(" alpha=").Append(graphic.Alpha.ToString("0.##", CultureInfo.InvariantCulture));
            AudioSource audio = t.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) sb.Append(" playing").Append(audio.clip == null ? "" : "=" + audio.clip.name).Append(audio.volume < 1f ? " volume=" + audio.volume.ToString("0.##", CultureInfo.InvariantCulture) : "");
            Toggle toggle = t.GetComponent<Toggle>();
            if (toggle != null) sb.Append(" isOn=").Append(toggle.isOn);
            Selectable sel = t.GetComponent<Selectable>();
            if (sel != null && !sel.interactable) sb.Append(" (not interactable)");
            sb.AppendLine();
            foreach (Transform c in t.m_Children.ToList()) Describe(c, depth + 1, sb);
        }
    }
}
