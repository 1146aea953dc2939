// Stand-in for the Unity engine: Object, the base of everything the engine owns, with Unity's null
// (a destroyed object, or a component of a destroyed object, equals null and is false).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        internal readonly int Id = ++lastId;
        internal bool Destroyed;
        private string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        internal virtual bool IsAlive => !Destroyed;

        public static implicit operator bool(Object o) => o is not null && o.IsAlive;

        public static bool operator ==(Object a, Object b)
        {
            if (a is null)
            {
                return b is null || !b.IsAlive;
            }
            if (b is null)
            {
                return !a.IsAlive;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive;

        public override int GetHashCode() => Id;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Host.Copy(original, null);

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Copy(original, null);

        public static void Destroy(Object obj)
        {
            if (obj is not null)
            {
                Host.DestroyLater(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null)
            {
                // Sets the flag on whatever GameObject is found, root or child; Unity keeps only
                // root objects across loads and warns for the rest.
                go.KeepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        // The first component of the type on an active object.
        public static Object FindObjectOfType(Type type)
        {
            return Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent(type)).FirstOrDefault(c => c is not null);
        }
    }
}
