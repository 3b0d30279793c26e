// Stand-in for the Unity engine's navigation (UnityEngine.AI) and Ping. There is no baked navigation mesh:
// an agent walks straight to its destination at its speed, and any point counts as on the mesh.
// Ping sends a real ICMP echo to the address given.
using System.Threading.Tasks;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
        public float distance { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Always reports a hit at the source point with distance 0, ignoring maxDistance and
            // areaMask; Unity returns false when no mesh point lies within maxDistance.
            hit = new NavMeshHit { position = sourcePosition, hit = true, distance = 0 };
            return true;
        }
    }

    public class OffMeshLink : Behaviour
    {
        public Transform startTransform, endTransform;
        public bool activated = true;
        public bool biDirectional = true;
    }

    public class NavMeshAgent : Behaviour, IEngineTick
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public bool autoBraking = true;
        public bool isStopped;
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public bool isOnOffMeshLink => false;
        public Vector3 destination { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity => hasPath && !isStopped ? (destination - transform.position).normalized * speed : Vector3.zero;
        /// <summary>
        /// The setter ignores its value; in Unity, setting it moves the agent's simulated position.
        /// </summary>
        public Vector3 nextPosition { get => transform.position; set { } }
        public float remainingDistance => hasPath ? Vector3.Distance(Flat(transform.position), Flat(destination)) : 0f;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 position) { transform.position = position; hasPath = false; velocity = Vector3.zero; return true; }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        public void Move(Vector3 offset) => transform.position += offset;

        void IEngineTick.EngineTick()
        {
            if (!hasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position, to = Flat(destination) - Flat(pos);
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) { velocity = Vector3.zero; return; }
            // Moves at full speed at once along a straight line and snaps rotation, ignoring
            // acceleration and angularSpeed, unlike Unity's agent.
            float step = Mathf.Min(speed * Time.deltaTime, dist);
            Vector3 move = to / dist * step;
            velocity = Time.deltaTime > 0 ? move / Time.deltaTime : Vector3.zero;
            if (updatePosition) transform.position = pos + move;
            if (updateRotation && move.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(move);
        }
    }
}

namespace UnityEngine
{
    public class Ping
    {
        readonly Task<long> reply;
        public string ip { get; }
        public Ping(string address)
        {
            ip = address;
            reply = Task.Run(() =>
            {
                try
                {
                    using (var p = new System.Net.NetworkInformation.Ping())
                    {
                        var r = p.Send(address, 1000);
                        return r.Status == System.Net.NetworkInformation.IPStatus.Success ? r.RoundtripTime : -1L;
                    }
                }
                catch (System.Exception) { return -1L; }
            });
        }
        public bool isDone => reply.IsCompleted;
        public int time => reply.IsCompleted ? (int)reply.Result : -1;
        public void DestroyPing() { }
    }
}
