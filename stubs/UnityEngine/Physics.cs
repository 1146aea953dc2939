// Stand-in for the Unity engine: plain physics (bodies keep their settings, forces are not simulated;
// boxes that newly overlap get OnTriggerEnter or OnCollisionEnter; a body that is not kinematic is
// moved back out of a static non-trigger collider along the axis of least overlap, as the engine's
// solver separates them) and Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationY = 32
    }

    public enum ForceMode
    {
        Force = 0
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;

        public RigidbodyConstraints constraints { get; set; }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public Vector3 position
        {
            get => transform.position;
            // Writes the transform at once; in Unity a position set through a Rigidbody reaches
            // the transform only after the next physics step.
            set => transform.position = value;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
        }
    }

    public class Collider : Component
    {
        private static HashSet<(int, int)> overlaps = new HashSet<(int, int)>();

        public bool isTrigger { get; set; }

        /// <summary>
        /// Always true and has no setter in this stub, unlike Unity, where a collider can be
        /// switched off and then takes no part in contacts.
        /// </summary>
        public bool enabled { get; } = true;

        public Rigidbody attachedRigidbody => FindBody(transform);

        internal virtual (Vector3 Min, Vector3 Max) Box() => (transform.position, transform.position);

        internal static void ResetOverlaps() => overlaps.Clear();

        // After FixedUpdate: every pair of active colliders whose boxes newly overlap gets
        // OnTriggerEnter on both sides if either is a trigger, else OnCollisionEnter on both.
        internal static void Step()
        {
            List<Collider> colliders = Host.Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            var boxes = colliders.ConvertAll(c => c.Box());
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (!Overlap(boxes[i], boxes[j]) || ReferenceEquals(a.gameObject, b.gameObject) || SameBody(a, b))
                    {
                        continue;
                    }
                    (int, int) key = (Math.Min(a.Id, b.Id), Math.Max(a.Id, b.Id));
                    now.Add(key);
                    if (!overlaps.Contains(key))
                    {
                        entered.Add((a, b));
                    }
                    if (Pushes(a, b))
                    {
                        boxes[i] = Separate(a, boxes[i], boxes[j]);
                    }
                    else if (Pushes(b, a))
                    {
                        boxes[j] = Separate(b, boxes[j], boxes[i]);
                    }
                }
            }
            overlaps = now;
            foreach ((Collider a, Collider b) in entered)
            {
                // Pairs with no Rigidbody on either side still get messages here, whereas Unity
                // sends trigger and collision messages only when at least one of the two has a
                // Rigidbody.
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Host.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Host.SendToObject(a.gameObject, "OnCollisionEnter", new Collision(b));
                    Host.SendToObject(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }
        }

        private static Rigidbody FindBody(Transform t) => t is null ? null : t.GetComponent<Rigidbody>() ?? FindBody(t.parent);

        private static bool SameBody(Collider a, Collider b)
        {
            Rigidbody body = a.attachedRigidbody;
            return body is not null && ReferenceEquals(body, b.attachedRigidbody);
        }

        // A non-trigger collider on a body that is not kinematic, against a static non-trigger one.
        private static bool Pushes(Collider moving, Collider other)
        {
            Rigidbody body = moving.attachedRigidbody;
            return !moving.isTrigger && !other.isTrigger && body is not null && !body.isKinematic && other.attachedRigidbody is null;
        }

        // Moves the body out along the axis of least overlap, away from the other box's middle.
        private static (Vector3 Min, Vector3 Max) Separate(Collider moving, (Vector3 Min, Vector3 Max) a, (Vector3 Min, Vector3 Max) b)
        {
            Vector3 depth = new Vector3(
                Math.Min(a.Max.x, b.Max.x) - Math.Max(a.Min.x, b.Min.x),
                Math.Min(a.Max.y, b.Max.y) - Math.Max(a.Min.y, b.Min.y),
                Math.Min(a.Max.z, b.Max.z) - Math.Max(a.Min.z, b.Min.z));
            Vector3 away = a.Min + a.Max - b.Min - b.Max;
            Vector3 push;
            if (depth.x <= depth.y && depth.x <= depth.z)
            {
                push = new Vector3(away.x < 0f ? -depth.x : depth.x, 0f, 0f);
            }
            else if (depth.y <= depth.z)
            {
                push = new Vector3(0f, away.y < 0f ? -depth.y : depth.y, 0f);
            }
            else
            {
                push = new Vector3(0f, 0f, away.z < 0f ? -depth.z : depth.z);
            }
            moving.attachedRigidbody.position += push;
            return moving.Box();
        }

        private static bool Overlap((Vector3 Min, Vector3 Max) a, (Vector3 Min, Vector3 Max) b)
        {
            return a.Min.x <= b.Max.x && b.Min.x <= a.Max.x
                && a.Min.y <= b.Max.y && b.Min.y <= a.Max.y
                && a.Min.z <= b.Max.z && b.Min.z <= a.Max.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        // Axis aligned: world position + center, size × lossyScale.
        internal override (Vector3 Min, Vector3 Max) Box()
        {
            // The transform's rotation is ignored, so the box stays aligned to the world axes;
            // Unity's BoxCollider turns with its transform.
            Vector3 scale = transform.lossyScale;
            Vector3 half = Vector3.Scale(size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))) * 0.5f;
            Vector3 middle = transform.position + center;
            return (middle - half, middle + half);
        }
    }

    public class Collision
    {
        public Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }

        public GameObject gameObject => collider.gameObject;
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get => Host.Objects.Where(go => go.activeInHierarchy && go.CompareTag("MainCamera"))
                .SelectMany(go => go.GetComponents<Camera>()).FirstOrDefault(camera => camera.enabled);
        }
    }
}
