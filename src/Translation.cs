/*
 * Sets the Text on the same object to the entry for the current language, using the language's
 * enum value as the list index. It falls back to entry 0 when the list is too short.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival{
	public class Translation : MonoBehaviour
	{
		public List<string> translations;
		Text text;

		// Use this for initialization
		void Start () {
			text = GetComponent<Text>();
			SetTranslation(LocalizationManager.Instance.language);
		}
		
		public void SetTranslation(ELang eLang){
			// For example, a list with two entries and Japan (value 2) falls back to entry 0.
			if(translations.Count > (int)eLang){
				text.text = translations[(int)eLang];
			}else{
				text.text = translations[0];
			}
		}
	}
}
