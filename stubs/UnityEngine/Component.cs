// Stand-in for the Unity engine (UnityEngine): Component, Transform, Behaviour and MonoBehaviour
// with coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        internal bool awakened;
        internal bool started;

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    /// <summary>
    /// Here a Transform holds only its parent and children; it has no position, rotation or scale
    /// as Unity's has.
    /// </summary>
    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                EngineHost.ChangeHierarchy(gameObject, () =>
                {
                    if (parentValue != null) parentValue.children.Remove(this);
                    parentValue = value;
                    if (value != null) value.children.Add(this);
                });
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        /// <summary>Runs OnEnable or OnDisable when it changes on an awake, active object.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (awakened && gameObject.activeInHierarchy) EngineHost.Message(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitingOn;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        /// <summary>
        /// This form takes no value for the routine, unlike Unity's string form, which can pass one
        /// argument.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            EngineHost.Call(this, methodName, new object[0], out object routine);
            return EngineHost.StartCoroutine(this, (IEnumerator)routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, null);
        }
    }
}
