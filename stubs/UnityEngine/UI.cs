// A stand-in for the Unity engine (not Unity's code): the UI components that src/ reads.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    public class Text : Component
    {
        public string text = "";
    }
}
