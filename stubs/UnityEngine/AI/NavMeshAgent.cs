// Stand-in for the engine's NavMeshAgent: no mesh, it walks straight to its destination at its speed.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public float stoppingDistance;
        public bool autoBraking = true;
        bool stopped, pathSet;
        Vector3 target;
        Vector3 currentVelocity;

        bool Active { get { return enabled && gameObject.activeInHierarchy; } }

        public Vector3 destination { get { return pathSet ? target : transform.position; } set { SetDestination(value); } }
        public bool hasPath { get { return pathSet; } }
        /// <summary>
        /// Always false in this stub; Unity's agent reports true while a requested path is still
        /// being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get { return currentVelocity; } }
        public float remainingDistance { get { return pathSet ? Vector3.Distance(transform.position, target) : 0; } }

        public bool isStopped
        {
            get { return stopped; }
            set
            {
                if (!Active) { Debug.LogError("\"isStopped\" can only be called on an active agent that has been placed on a NavMesh."); return; }
                stopped = value;
                if (stopped) currentVelocity = Vector3.zero;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!Active)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            pathSet = true;
            return true;
        }

        public void ResetPath()
        {
            if (!Active) { Debug.LogError("\"ResetPath\" can only be called on an active agent that has been placed on a NavMesh."); return; }
            pathSet = false;
            currentVelocity = Vector3.zero;
        }

        /// <summary>
        /// Moves straight and turns at once, ignoring angularSpeed, autoBraking and any NavMesh;
        /// Unity's agent follows a computed path.
        /// </summary>
        internal void Move(float dt)
        {
            currentVelocity = Vector3.zero;
            if (!pathSet || stopped || dt <= 0) return;
            Vector3 to = target - transform.position;
            float left = to.magnitude - stoppingDistance;
            if (left <= 1e-4f) return;
            float step = System.Math.Min(speed * dt, left);
            Vector3 dir = to / to.magnitude;
            transform.position += dir * step;
            currentVelocity = dir * speed;
            var flat = new Vector3(dir.x, 0, dir.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat, Vector3.up);
        }
    }
}
