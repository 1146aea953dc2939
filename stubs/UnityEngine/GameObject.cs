// Stand-in for the Unity engine: GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Live;          // in the world and past its build: it gets messages
        internal bool KeepOnLoad;    // DontDestroyOnLoad
        internal string PrefabPath;  // set on the root of a prefab asset
        private bool active = true;

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            Components.Add(transform);
            Host.Created(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted here; Unity throws when a tag not defined in the project is
        /// assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active != value)
            {
                ChangeHierarchy(() => active = value);
            }
        }

        // Runs a change that may turn the object on or off in the hierarchy, then sends the messages.
        internal void ChangeHierarchy(Action change)
        {
            bool was = activeInHierarchy;
            change();
            bool now = activeInHierarchy;
            if (Live && !Destroyed && was != now)
            {
                if (now)
                {
                    Host.Wake(this);
                }
                else
                {
                    Host.Sleep(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            Components.Add(c);
            if (c is MonoBehaviour mb && Live)
            {
                Host.WakeBehaviour(mb);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();
    }
}
