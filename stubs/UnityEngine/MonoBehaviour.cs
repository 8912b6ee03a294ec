// Stand-in for the Unity engine's MonoBehaviour: a component that lives on a GameObject.
namespace UnityEngine
{
    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }
    }
}
