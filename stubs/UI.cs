// Stand-in for Unity's UI and TextMeshPro parts, not the real ones: the labels, input field,
// buttons and image that the scripts read and write, holding their values for the host to show.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Component
    {
        public string text = "";
    }
}
