// Stand-in for Unity's UI components (UnityEngine.UI): they hold their text and draw nothing.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour { }
}
