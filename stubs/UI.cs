// Stand-in for Unity's UI widgets (UnityEngine.UI) that the scripts use: Text, Image, Button.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public RectTransform rectTransform => gameObject.transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}
