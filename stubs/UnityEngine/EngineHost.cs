// Stand-in for the Unity engine (UnityEngine): the player loop, lifecycle messages, coroutines and
// deferred destruction, driven by the host through this small API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Simulated seconds per frame.</summary>
        public const float FrameStep = 0.05f;

        /// <summary>Where PlayerPrefs are kept between runs.</summary>
        public static string PrefsFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GamePrefs");

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static float time;
        internal static int frameCount;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static GameObject[] Objects()
        {
            return objects.ToArray();
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToArray()) list.AddRange(Subtree(child.gameObject));
            return list;
        }

        /// <summary>Applies a change of active state or parent, then wakes, enables or disables what it turned on or off.</summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> subtree = Subtree(root);
            bool[] before = subtree.Select(go => go.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                bool now = subtree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in subtree[i].components.ToArray())
                {
                    if (now)
                    {
                        Wake(c);
                    }
                    else if (c is Behaviour b && b.awakened)
                    {
                        if (b.enabled) Message(b, "OnDisable");
                        coroutines.RemoveAll(co => co.owner == b);
                    }
                }
            }
        }

        /// <summary>Awake the first time, then OnEnable while enabled.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awakened)
            {
                b.awakened = true;
                Message(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Message(b, "OnEnable");
        }

        internal static object Message(Component c, string name)
        {
            Call(c, name, new object[0], out object result);
            return result;
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a script's method by name, private ones too; false when it has none.</summary>
        internal static bool Call(Component c, string name, object[] args, out object result)
        {
            result = null;
            MethodInfo method = Find(c.GetType(), name);
            if (method == null) return false;
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            try
            {
                for (int i = 0; i < parameters.Length; i++)
                {
                    values[i] = i < args.Length ? args[i] : parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
                    if (values[i] is IConvertible && !parameters[i].ParameterType.IsInstanceOfType(values[i]))
                    {
                        values[i] = Convert.ChangeType(values[i], parameters[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                result = method.Invoke(c, values);
            }
            catch (TargetInvocationException ex)
            {
                Fail(ex.InnerException);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
            {
                Fail(ex);
            }
            return true;
        }

        static void Fail(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogError(ex.ToString());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (routine == null) return co;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.Where(co => co.owner == owner && (methodName == null || co.methodName == methodName)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Fail(ex);
                more = false;
            }
            co.steppedFrame = frameCount;
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            object current = co.routine.Current;
            if (current is IEnumerator nested) current = StartCoroutine(co.owner, nested, null);
            if (current is WaitForSeconds wait) co.resumeAt = time + wait.seconds;
            co.waitingOn = current;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitingOn is WaitForSeconds) return time >= co.resumeAt - 1e-4f;
            if (co.waitingOn is Coroutine other) return other.done;
            if (co.waitingOn is WWW www) www.Wait();
            return frameCount > co.steppedFrame;
        }

        internal static void QueueDestroy(Object obj)
        {
            obj.pendingDestroy = true;
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject member in Subtree(go).AsEnumerable().Reverse())
                {
                    foreach (Component c in member.components.ToArray()) DestroyComponent(c);
                    member.destroyed = true;
                    objects.Remove(member);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awakened)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnDisable");
                Message(b, "OnDestroy");
                coroutines.RemoveAll(co => co.owner == b);
            }
            c.destroyed = true;
        }

        static bool Live(Behaviour b)
        {
            return !b.destroyed && !b.pendingDestroy && !b.gameObject.pendingDestroy && b.awakened && b.gameObject.activeInHierarchy;
        }

        /// <summary>One frame: time moves on, Start for new scripts, Update, coroutines, then destruction.</summary>
        public static void Frame()
        {
            frameCount++;
            // Every frame adds the same fixed step, whereas Unity's frame time varies from frame
            // to frame.
            time += FrameStep;
            List<MonoBehaviour> scripts = objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray()).ToList();
            foreach (MonoBehaviour s in scripts)
            {
                if (!Live(s) || !s.enabled || s.started) continue;
                s.started = true;
                if (Message(s, "Start") is IEnumerator routine) StartCoroutine(s, routine, "Start");
            }
            foreach (MonoBehaviour s in scripts)
            {
                // Only Update is sent each frame; LateUpdate and FixedUpdate, which Unity also
                // calls, never run here.
                if (Live(s) && s.enabled && s.started) Message(s, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && coroutines.Contains(co) && Ready(co)) Step(co);
            }
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Application.HasQuit; i++) Frame();
        }

        /// <summary>Runs frames until the given simulated seconds have passed.</summary>
        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / FrameStep - 1e-3));
        }

        /// <summary>Ends the run as the engine does on quit: prefs saved, every object destroyed, time and engine state back to the start.</summary>
        public static void End()
        {
            foreach (GameObject go in Objects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && Live(b)) Message(b, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
            foreach (GameObject go in Objects())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            time = 0;
            frameCount = 0;
            Application.Reset();
            PlayerPrefs.Unload();
        }
    }
}
