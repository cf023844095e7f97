/*
 * Sets a world-space TextMeshPro label from Language by key, with an optional sheet. It runs on
 * Start and again on each language switch.
 */
using UnityEngine;
using TMPro;

namespace zaltanix.ui
{
	public class TextLocalizeWorldLabel : MonoBehaviour 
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
			var worldLabel = GetComponent<TextMeshPro>();
			// An empty key gives empty text; without a sheet the default lookup is used. With no
			// TextMeshPro component, nothing is changed.
			var text = (string.IsNullOrEmpty(key)) ? "": !string.IsNullOrEmpty(sheet) ? Language.Get(key, sheet) : Language.Get(key);
			
			if(worldLabel != null)
			{
				worldLabel.text = text;
			}
		}
	}
}
