/*
 * On enable, shows the sprite listed for I18n's current language. List.Find returns null when no
 * entry matches, so every reachable language needs an entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizeSprite : MonoBehaviour {


	[System.Serializable]
	public class SpriteData {
		public string lang;
		public Sprite sprite;
	}


	public List<SpriteData> sprites = new List<SpriteData>();

	void OnEnable() {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();
		spriteRenderer.sprite = sprites.Find (delegate(SpriteData o) {
			return o.lang == I18n.GetCurrentLang ();
		}).sprite;
	}
}
