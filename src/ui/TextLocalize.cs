/*
 * Sets a TextMeshProUGUI label from Language by key, with an optional sheet. It runs on Start and
 * again on each language switch.
 */
using TMPro;
using UnityEngine;

namespace zaltanix.ui
{
	public class TextLocalize : MonoBehaviour 
	{
		public string key;
		public string sheet;

		private void Start() 
		{
			Localize();
		}

		/// <summary>
		/// The code is ignored; Language is read again for the current language.
		/// </summary>
		public void SwitchLanguage(LanguageCode code)
		{
			Localize();
		}
		
		public void Localize()
		{
			var label = GetComponent<TextMeshProUGUI>();
			// An empty key gives empty text; a key with no sheet uses the one-argument lookup.
			var text = string.IsNullOrEmpty(key) ? "" : !string.IsNullOrEmpty(sheet) ? Language.Get(key, sheet) : Language.Get(key);
			
			if(label != null)
			{
				label.text = text;
			}
		}
	}
}
