// Stand-in for the Unity engine's physics (the host, not rebuilt): box colliders, ray and sphere casts, rigidbodies, contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, mass = 1f;
        public bool isKinematic;

        /// <summary>
        /// Changes velocity at the call using the frame's deltaTime; Unity collects forces and
        /// applies them in the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += mode switch
        {
            ForceMode.Force => force * (Time.deltaTime / mass),
            ForceMode.Acceleration => force * Time.deltaTime,
            _ => force / mass,
        };
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "Terrain", "Player", "Interactable", "Enemy" };
        int mask;
        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int mask) => new() { mask = mask };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
        /// <summary>
        /// Sums bits, so a repeated name counts twice and an unknown name's -1 becomes bit 31;
        /// Unity ORs the bits and skips unknown names.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public static Vector3 gravity = new(0, -9.81f, 0);
        internal static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (var box in Engine.All<BoxCollider>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                float near = float.NegativeInfinity, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    var reach = box.size[i] / 2f + radius;
                    var t1 = (box.transform.position[i] - reach - ray.origin[i]) / ray.direction[i];
                    var t2 = (box.transform.position[i] + reach - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0f && near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { distance = near, collider = box };
            }
            return hitInfo.collider != null;
        }

        internal static void Step(float deltaTime)
        {
            var boxes = Engine.All<BoxCollider>();
            foreach (var body in Engine.All<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.velocity = (body.velocity + gravity * deltaTime) * Math.Max(0f, 1f - body.drag * deltaTime);
                body.transform.position += body.velocity * deltaTime;
                var own = boxes.FirstOrDefault(b => b.gameObject == body.gameObject && !b.isTrigger);
                if (own == null) continue;
                foreach (var other in boxes.Where(b => b.gameObject != body.gameObject))
                {
                    var gap = other.transform.position - own.transform.position;
                    var depth = Vector3.zero;
                    int axis = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        depth[i] = (own.size[i] + other.size[i]) / 2f - Math.Abs(gap[i]);
                        if (depth[i] < depth[axis]) axis = i;
                    }
                    if (depth[axis] <= 0f)
                    {
                        contacts.Remove((own, other));
                        continue;
                    }
                    var entered = contacts.Add((own, other));
                    if (other.isTrigger)
                    {
                        // Only the trigger's object gets the message, and no exit or stay messages
                        // are sent; Unity sends OnTriggerEnter to both objects.
                        if (entered) other.gameObject.SendMessage("OnTriggerEnter", own);
                        continue;
                    }
                    var relativeVelocity = (other.attachedRigidbody?.velocity ?? Vector3.zero) - body.velocity;
                    body.transform.position[axis] -= Math.Sign(gap[axis]) * depth[axis];
                    if (body.velocity[axis] * gap[axis] > 0f) body.velocity[axis] = 0f;
                    // Sent only to the moving body's object; Unity sends OnCollisionEnter to both
                    // objects.
                    if (entered) body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other, relativeVelocity = relativeVelocity });
                }
            }
        }
    }
}
