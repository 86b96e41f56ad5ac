// A plain stand-in for the Unity engine: axis-aligned box colliders, the character controller,
// rigidbodies without gravity, drag or bounce, and contacts. Touching is not overlapping.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public abstract class Collider : Component
    {
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();

        // The box's full size, centred on its object.
        internal abstract Vector3 Size { get; }

        // How far the other box reaches into this one along each axis; all three are above 0 when they overlap.
        internal Vector3 Depth(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            Vector3 r = (Size + other.Size) * 0.5f;
            return new Vector3(r.x - Math.Abs(d.x), r.y - Math.Abs(d.y), r.z - Math.Abs(d.z));
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 depth = Depth(other);
            return depth.x > 0 && depth.y > 0 && depth.z > 0;
        }

        internal float Distance(Vector3 point)
        {
            Vector3 d = point - transform.position;
            Vector3 outside = new Vector3(Math.Abs(d.x) - Size.x / 2, Math.Abs(d.y) - Size.y / 2, Math.Abs(d.z) - Size.z / 2);
            return new Vector3(Math.Max(outside.x, 0), Math.Max(outside.y, 0), Math.Max(outside.z, 0)).magnitude;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Size => size;
    }

    // A box of its height and a radius of 0.5, centred on its object.
    public class CharacterController : Collider
    {
        public float height = 2;

        internal override Vector3 Size => new Vector3(1, height, 1);

        // Moves by the motion, then out of each collider it now overlaps the shortest way, telling its
        // object's scripts of each hit.
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            float length = motion.magnitude;
            foreach (Collider other in Engine.Active<Collider>().ToList())
            {
                if (other == this || !Overlaps(other))
                {
                    continue;
                }
                Vector3 depth = Depth(other);
                Vector3 away = transform.position - other.transform.position;
                if (depth.x < depth.y && depth.x < depth.z)
                {
                    transform.position += new Vector3(away.x < 0 ? -depth.x : depth.x, 0, 0);
                }
                else if (depth.y < depth.z)
                {
                    transform.position += new Vector3(0, away.y < 0 ? -depth.y : depth.y, 0);
                }
                else
                {
                    transform.position += new Vector3(0, 0, away.z < 0 ? -depth.z : depth.z);
                }
                ControllerColliderHit hit = new ControllerColliderHit { collider = other, moveDirection = length > 0 ? motion * (1 / length) : motion };
                Engine.Send(gameObject, "OnControllerColliderHit", hit);
            }
        }
    }

    // Mass 1; the engine's physics step moves it by its velocity unless it is kinematic.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;

        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public static class Physics
    {
        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask)
        {
            return Engine.Active<Collider>().Any(c => (layerMask.value & 1 << c.gameObject.layer) != 0 && c.Distance(position) <= radius);
        }
    }
}
