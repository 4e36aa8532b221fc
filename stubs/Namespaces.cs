// Stand-ins for Unity's smaller modules that the scripts use: NavMeshAgent (AI: moves straight to
// its destination, no mesh), SceneManager (asks the host's scene builder), UI Image and
// TextMeshPro's label (UI that nothing draws here).
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3? destination;

        public bool isOnNavMesh => enabled;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        /// <summary>Each frame: a step straight toward the destination at speed, until it is within stoppingDistance.</summary>
        void Update()
        {
            if (destination == null) return;
            Vector3 toTarget = destination.Value - transform.position;
            if (toTarget.magnitude > stoppingDistance)
            {
                transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every object is destroyed and the host builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
