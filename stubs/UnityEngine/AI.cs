// Stand-in for the Unity engine (UnityEngine.AI): a NavMeshAgent that walks straight to its destination, facing the way it walks.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        Vector3 target;

        public Vector3 destination { get => target; set => SetDestination(value); }

        public NavMeshPath path => new NavMeshPath { corners = hasPath ? new[] { transform.position, target } : new Vector3[0] };

        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            velocity = Vector3.zero;
            if (!hasPath) return;
            Vector3 to = target - transform.position;
            float dist = to.magnitude;
            if (dist > stoppingDistance)
            {
                if (isStopped) return;
                Vector3 dir = to / dist;
                // The agent faces the way it walks.
                if (dir.x != 0 || dir.z != 0) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
                float step = speed * Time.deltaTime;
                // Within one step the agent ends exactly on its destination.
                transform.position = step >= dist ? target : transform.position + dir * step;
                velocity = dir * speed;
                dist = System.Math.Max(dist - step, 0);
            }
            if (dist <= stoppingDistance) { hasPath = false; velocity = Vector3.zero; }
        }
    }
}
