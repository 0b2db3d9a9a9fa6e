// Plain stand-in for the Unity engine: rigidbodies, box colliders and a navigation mesh where all the ground is walkable.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>
        /// Boxes here are axis-aligned at the transform, ignoring rotation, scale and center,
        /// unlike Unity's.
        /// </summary>
        internal bool Overlaps(Collider parOther)
        {
            Vector3 distance = transform.position - parOther.transform.position;
            Vector3 reach = (((BoxCollider)this).size + ((BoxCollider)parOther).size) / 2;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool updateRotation = true;
        public float speed = 3.5f;
        public bool isStopped;
        private Vector3? Destination;

        public bool SetDestination(Vector3 parTarget)
        {
            Destination = parTarget;
            return true;
        }

        internal void Move(float parTime)
        {
            if (!enabled || isStopped || Destination == null)
                return;
            Vector3 path = Destination.Value - transform.position;
            float step = speed * parTime;
            transform.position = path.magnitude <= step ? Destination.Value : transform.position + path.normalized * step;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// Always returns the source point and true; Unity searches the mesh within the distance.
        /// </summary>
        public static bool SamplePosition(Vector3 parSourcePosition, out NavMeshHit parHit, float parMaxDistance, int parAreaMask)
        {
            parHit = new NavMeshHit { position = parSourcePosition };
            return true;
        }
    }
}
