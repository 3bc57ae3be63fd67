// Stand-in for the Unity engine: navigation without a mesh. Paths are straight segments and an agent
// walks toward its destination at its speed. Written from the callers in src/.
using System;

namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        /// <summary>
        /// Paths here are straight two-corner segments and areaMask is ignored, so this always
        /// succeeds; Unity searches the baked navigation mesh and returns false when no path
        /// exists.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        [NonSerialized] Vector3 target;
        [NonSerialized] bool hasTarget;
        [NonSerialized] Vector3 simulated;
        [NonSerialized] bool placed;

        public Vector3 velocity { get; private set; }
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return hasTarget; } }
        public Vector3 nextPosition { get { return placed ? simulated : transform.position; } }

        public Vector3 destination
        {
            get { return hasTarget ? target : nextPosition; }
            set { target = value; hasTarget = true; }
        }

        public float remainingDistance { get { return hasTarget ? Vector3.Distance(nextPosition, target) : 0f; } }

        internal override void EngineUpdate()
        {
            if (!placed) { simulated = transform.position; placed = true; }
            if (!hasTarget) { velocity = Vector3.zero; return; }
            Vector3 next = Vector3.MoveTowards(simulated, target, speed * Time.deltaTime);
            velocity = (next - simulated) / Time.deltaTime;
            simulated = next;
            if (updatePosition) transform.position = simulated;
            if (Vector3.Distance(simulated, target) <= Math.Max(stoppingDistance, 1e-4f)) { hasTarget = false; velocity = Vector3.zero; }
        }
    }
}
