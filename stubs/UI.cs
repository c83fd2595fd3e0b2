// Stand-in for the Unity engine's UI texts: they keep what the scripts set. Not Unity's code.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Component
    {
        public string text;
        public Color color;
    }
}
