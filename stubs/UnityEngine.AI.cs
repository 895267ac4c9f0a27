// Stand-in for Unity's NavMeshAgent (UnityEngine.AI): there is no navmesh; the agent walks in a
// straight line over the floor toward its destination at its speed, and faces where it goes.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public Vector3 velocity;
        public bool hasPath;
        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        public float remainingDistance => hasPath ? Way().magnitude : 0;

        Vector3 Way() => new Vector3(destination.x - transform.position.x, 0, destination.z - transform.position.z);

        internal void Move(float deltaTime)
        {
            Vector3 way = Way();
            velocity = Vector3.zero;
            if (!enabled || !hasPath || way.magnitude <= stoppingDistance) return;
            velocity = way.normalized * speed;
            transform.position += way.normalized * System.Math.Min(speed * deltaTime, way.magnitude);
            transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
