// Stand-in for UnityEngine.UI (Unity UI): Graphic, MaskableGraphic, Image, RawImage and Text as holders of what is set (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private Material _material;

        public virtual Color color { get { return _color; } set { _color = value; } }
        public virtual Material material { get { return _material; } set { _material = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;

        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }

        [SerializeField] private float _fillAmount = 1f;

        // The filled share of the image, kept between 0 and 1.
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture _texture;

        public Texture texture { get { return _texture; } set { _texture = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";

        public virtual string text { get { return _text; } set { _text = value ?? ""; } }
    }
}
