/*
 * Reads the text of whichever label is assigned in the Inspector, preferring the legacy UI Text
 * over the TextMeshPro label.
 */
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.Game.Utils
{
    public class CopyToClipboard : MonoBehaviour
    {
        [SerializeField] 
        private Text _textLabel;

        [SerializeField] 
        private TextMeshProUGUI _textMeshProLabel;
        
        public void Copy()
        {
            // Stays empty when neither label is assigned; when both are, only the Text label is
            // read.
            var textToCopy = string.Empty;
            if (_textLabel != null) 
            {
                textToCopy = _textLabel.text;
            } else if (_textMeshProLabel != null)
            {
                textToCopy = _textMeshProLabel.text;
            }
        }
    }
}
