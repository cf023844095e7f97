// Stand-in for TextMeshPro (text rendering): TMP_Text, the label base that holds text and visible characters.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = string.Empty;

        [SerializeField]
        protected int m_maxVisibleCharacters = 99999;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public int maxVisibleCharacters
        {
            get { return m_maxVisibleCharacters; }
            set { m_maxVisibleCharacters = value; }
        }
    }
}
