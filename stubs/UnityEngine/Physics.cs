// Stand-in for Unity's physics (Rigidbody, Collider, BoxCollider, SphereCollider, Collision):
// each fixed step a Rigidbody integrates the forces and torques it was given, with drag, into its
// transform (mass 1, no gravity). Contacts are not found geometrically: the host reports that
// two objects touch or part, and the scripts on both get OnTriggerEnter/Stay/Exit (or
// OnCollisionEnter when neither collider is a trigger), as the engine's physics would send them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        /// <summary>Diagonal inertia in the body's own axes, as Unity derives it from its colliders.</summary>
        public Vector3 inertiaTensor = Vector3.one;
        Vector3 _v3Force;
        Vector3 _v3Torque;

        public void AddForce(Vector3 force) { _v3Force += force; }
        public void AddTorque(Vector3 torque) { _v3Torque += torque; }

        internal void Step(float dt)
        {
            velocity = (velocity + _v3Force * dt) * Mathf.Clamp(1 - drag * dt, 0, 1);
            Quaternion rot = transform.rotation;
            Vector3 local = Quaternion.Inverse(rot) * _v3Torque;
            local = new Vector3(local.x / inertiaTensor.x, local.y / inertiaTensor.y, local.z / inertiaTensor.z);
            angularVelocity = (angularVelocity + rot * local * dt) * Mathf.Clamp(1 - angularDrag * dt, 0, 1);
            _v3Force = Vector3.zero;
            _v3Torque = Vector3.zero;
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 1e-6f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * rot;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static readonly List<KeyValuePair<Collider, Collider>> _lstContact = new List<KeyValuePair<Collider, Collider>>();

        /// <summary>The two objects' colliders touch from now on: both get Enter, then Stay each step.</summary>
        public static void BeginContact(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (!Touching(ca, cb)) return;
            if (!ca.isTrigger && !cb.isTrigger)
            {
                Notify(a, "OnCollisionEnter", new Collision { collider = cb });
                Notify(b, "OnCollisionEnter", new Collision { collider = ca });
                return;
            }
            _lstContact.Add(new KeyValuePair<Collider, Collider>(ca, cb));
            Notify(a, "OnTriggerEnter", cb);
            Notify(b, "OnTriggerEnter", ca);
        }

        /// <summary>The two objects part: both get Exit.</summary>
        public static void EndContact(GameObject a, GameObject b)
        {
            foreach (KeyValuePair<Collider, Collider> c in _lstContact.Where(c => c.Key.gameObject == a && c.Value.gameObject == b).ToList())
            {
                _lstContact.Remove(c);
                Notify(a, "OnTriggerExit", c.Value);
                Notify(b, "OnTriggerExit", c.Key);
            }
        }

        static bool Touching(Collider a, Collider b)
        {
            return a != null && b != null && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy;
        }

        static void Notify(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour m in go.Components.OfType<MonoBehaviour>().ToList()) Scene.Send(m, message, arg);
        }

        internal static void Step()
        {
            foreach (Rigidbody rb in Scene.Objects.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.Components.OfType<Rigidbody>()).ToList())
                rb.Step(Time.fixedDeltaTime);
            _lstContact.RemoveAll(c => c.Key == null || c.Value == null);
            foreach (KeyValuePair<Collider, Collider> c in _lstContact.ToList().Where(c => Touching(c.Key, c.Value)))
            {
                Notify(c.Key.gameObject, "OnTriggerStay", c.Value);
                Notify(c.Value.gameObject, "OnTriggerStay", c.Key);
            }
        }

        internal static void Clear() { _lstContact.Clear(); }
    }
}
