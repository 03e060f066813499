// Stand-in for UnityEngine.AI's NavMeshAgent, NavMesh, NavMeshHit and NavMeshPathStatus (the Unity engine is not available here): all the floor is walkable, an agent walks straight to its destination.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public struct NavMeshHit
    {
        private Vector3 m_Position;

        internal NavMeshHit(Vector3 position)
        {
            m_Position = position;
        }

        public Vector3 position => m_Position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Every point is on the mesh: answers the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit(sourcePosition);
            return true;
        }
    }

    // Walks straight to its destination at its speed each frame on the floor plane (keeping its height), turning toward its walk.
    public class NavMeshAgent : Behaviour
    {
        // Unity's default turning speed, in degrees per second.
        private const float angularSpeed = 120f;

        [SerializeField]
        private float m_Speed = 3.5f;
        [SerializeField]
        private float m_StoppingDistance;
        private Vector3 destination;
        private Vector3 currentVelocity;
        private bool pathSet;
        private bool stopped;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public bool isStopped
        {
            get { return stopped; }
            set
            {
                stopped = value;
                if (value)
                {
                    currentVelocity = Vector3.zero;
                }
            }
        }

        public bool isOnNavMesh => isActiveAndEnabled;

        public bool hasPath => pathSet;

        public bool pathPending => false;

        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        public Vector3 velocity => currentVelocity;

        // The distance left on the floor plane; 0 without a path.
        public float remainingDistance => pathSet ? flat(destination - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            destination = target;
            pathSet = true;
            EngineLoop.OnFrameUpdate -= walk;
            EngineLoop.OnFrameUpdate += walk;
            return true;
        }

        public void ResetPath()
        {
            pathSet = false;
            currentVelocity = Vector3.zero;
            EngineLoop.OnFrameUpdate -= walk;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        private static Vector3 flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }

        private void walk()
        {
            if (!Object.isAlive(this))
            {
                EngineLoop.OnFrameUpdate -= walk;
                return;
            }
            currentVelocity = Vector3.zero;
            if (!pathSet || stopped || !isActiveAndEnabled)
            {
                return;
            }
            Vector3 toGo = flat(destination - transform.position);
            float distance = toGo.magnitude;
            if (distance <= m_StoppingDistance)
            {
                return;
            }
            float step = Mathf.Min(m_Speed * Time.deltaTime, distance);
            Vector3 direction = toGo / distance;
            // The last step lands on the destination itself, as Unity's agent ends its path (remainingDistance 0).
            transform.position = step < distance ? transform.position + direction * step : new Vector3(destination.x, transform.position.y, destination.z);
            if (Time.deltaTime > 0f)
            {
                currentVelocity = direction * (step / Time.deltaTime);
            }
            Quaternion facing = Quaternion.LookRotation(direction);
            float angle = Quaternion.Angle(transform.rotation, facing);
            float turn = angularSpeed * Time.deltaTime;
            transform.rotation = angle <= turn ? facing : Quaternion.Slerp(transform.rotation, facing, turn / angle);
        }
    }
}
