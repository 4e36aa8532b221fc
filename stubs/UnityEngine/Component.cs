// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the per-object scripts, with the
// lifecycle calls (Awake, OnEnable, Start, Update, ... OnDestroy) made by the stand-in's Engine.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);

        /// <summary>Calls Awake the first time the object is active, then OnEnable or OnDisable on each real change.</summary>
        internal void Refresh()
        {
            if (destroyed || !(this is Behaviour behaviour))
            {
                return;
            }
            bool active = owner.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (!active)
            {
                Engine.StopCoroutines(this);
            }
            bool shouldBeEnabled = active && behaviour.enabled;
            if (shouldBeEnabled != enableCalled && awoken)
            {
                enableCalled = shouldBeEnabled;
                Engine.Call(this, shouldBeEnabled ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Refresh();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public void CancelInvoke() => Engine.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        /// <summary>
        /// Only the IEnumerator form exists in this stub; Unity also has a StartCoroutine overload
        /// that starts a coroutine by method name.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool atEndOfFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
