// Stand-in for the Unity engine: the UI, event-system and TextMesh Pro members that the scripts use.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        /// <summary>
        /// Any value is stored as given, while Unity's Image clamps fillAmount to the range 0 to 1.
        /// </summary>
        public float fillAmount = 1;
        public bool raycastTarget = true;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>The value always stays between minValue and maxValue.</summary>
    public class Slider : Behaviour
    {
        float minimo, maximo = 1, valor;

        public bool interactable = true;

        public float minValue { get { return minimo; } set { minimo = value; this.value = valor; } }
        public float maxValue { get { return maximo; } set { maximo = value; this.value = valor; } }
        public float value { get { return valor; } set { valor = value < minimo ? minimo : value > maximo ? maximo : value; } }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace TMPro
{
    public enum FontStyles { Normal = 0, Strikethrough = 64 }

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
        public float fontSize = 36;
        public FontStyles fontStyle;
    }
}
