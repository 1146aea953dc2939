// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and the coroutine types.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        /// <summary>
        /// No setter here, unlike Unity's Component.tag.
        /// </summary>
        public string tag
        {
            get => gameObject.tag;
        }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal override bool IsAlive => !Destroyed && gameObject is not null && !gameObject.Destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>
        /// Always true and read-only in this stub; Unity's Behaviour.enabled can be set to turn a
        /// behaviour off.
        /// </summary>
        public bool enabled
        {
            get => isEnabled;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool EnabledSent;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal bool Done;
        internal bool AtEndOfFrame;
        internal double ResumeAt;
        internal int Frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
