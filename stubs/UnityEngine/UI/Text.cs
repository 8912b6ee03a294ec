// Stand-in for the Unity engine's UI.Text: a component that shows a string.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
