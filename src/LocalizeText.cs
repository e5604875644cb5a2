/*
 * On enable, sets the Text to the translation of textCode.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour {


	public string textCode;

	void OnEnable() {
		Text text = GetComponent<Text> ();
		text.text = I18n.Get (textCode);
	}
}
