// Stand-in for TextMeshPro (text rendering): TMP_Text, the label base that holds text and visible characters.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string _text = string.Empty;

        [SerializeField]
        protected int _maxVisibleCharacters = 99999;

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int maxVisibleCharacters
        {
            get { return _maxVisibleCharacters; }
            set { _maxVisibleCharacters = value; }
        }
    }
}
