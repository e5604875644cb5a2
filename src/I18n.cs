/*
 * Picks the game language and looks up translated strings by key. Each Get call resolves the
 * language again. A stored preference wins; otherwise the system language is mapped to a code.
 * SetLang narrows any code to one of the registered tables before saving it back to the
 * preferences. Because the result is saved, the system language only matters while no preference
 * is stored.
 */
using System.Collections.Generic;
using UnityEngine;

class I18n {
	private static string defaultLang = "en";
	private static string gameLang = string.Empty;
	private static string noTranslationText = "Translation missing for {0}";
	/// <summary>
	/// Only these three codes can ever become gameLang; SetLang maps every other code onto one of
	/// them.
	/// </summary>
	private static Dictionary<string, Dictionary<string, string>> langs = new Dictionary<string, Dictionary<string, string>> {
		{ "en", English.lang },
		{ "ru", Russian.lang },
		{ "de", German.lang }
	};

	private static bool CheckAndSetUserLanguage ()
	{
		// A stored non-empty preference also goes through SetLang, so an unsupported stored code
		// is replaced by the default and overwritten.
		if (PrefsUtils.Instance.Language != null && PrefsUtils.Instance.Language.Length > 0) {
			SetLang (PrefsUtils.Instance.Language);
		} else {
		// Codes produced here for languages without a table become the default in SetLang, except
		// Ukrainian and Belarusian.
		switch (Application.systemLanguage) {
			case SystemLanguage.Afrikaans:
				SetLang ("af");
				break;
			case SystemLanguage.Arabic:
				SetLang ("ar");
				break;
			case SystemLanguage.Basque:
				SetLang ("eu");
				break;
			case SystemLanguage.Belarusian:
				SetLang ("be");
				break;
			case SystemLanguage.Bulgarian:
				SetLang ("bg");
				break;
			case SystemLanguage.Catalan:
				SetLang ("ca");
				break;
			case SystemLanguage.Chinese:
				SetLang ("zh");
				break;
			case SystemLanguage.Czech:
				SetLang ("cs");
				break;
			case SystemLanguage.Danish:
				SetLang ("da");
				break;
			case SystemLanguage.Dutch:
				SetLang ("nl");
				break;
			case SystemLanguage.English:
				SetLang ("en");
				break;
			case SystemLanguage.Estonian:
				SetLang ("et");
				break;
			case SystemLanguage.Faroese:
				SetLang ("fo");
				break;
			case SystemLanguage.Finnish:
				SetLang ("fu");
				break;
			case SystemLanguage.French:
				SetLang ("fr");
				break;
			case SystemLanguage.German:
				SetLang ("de");
				break;
			case SystemLanguage.Greek:
				SetLang ("el");
				break;
			case SystemLanguage.Hebrew:
				SetLang ("he");
				break;
			case SystemLanguage.Hungarian:
				SetLang ("hu");
				break;
			case SystemLanguage.Icelandic:
				SetLang ("is");
				break;
			case SystemLanguage.Indonesian:
				SetLang ("id");
				break;
			case SystemLanguage.Italian:
				SetLang ("it");
				break;
			case SystemLanguage.Japanese:
				SetLang ("ja");
				break;
			case SystemLanguage.Korean:
				SetLang ("ko");
				break;
			case SystemLanguage.Latvian:
				SetLang ("lv");
				break;
			case SystemLanguage.Lithuanian:
				SetLang ("lt");
				break;
			case SystemLanguage.Norwegian:
				SetLang ("nn");
				break;
			case SystemLanguage.Polish:
				SetLang ("pl");
				break;
			case SystemLanguage.Portuguese:
				SetLang ("pt");
				break;
			case SystemLanguage.Romanian:
				SetLang ("ro");
				break;
			case SystemLanguage.Russian:
				SetLang ("ru");
				break;
			case SystemLanguage.SerboCroatian:
				SetLang ("sr");
				break;
			case SystemLanguage.Slovak:
				SetLang ("sk");
				break;
			case SystemLanguage.Slovenian:
				SetLang ("sl");
				break;
			case SystemLanguage.Spanish:
				SetLang ("es");
				break;
			case SystemLanguage.Swedish:
				SetLang ("sv");
				break;
			case SystemLanguage.Thai:
				SetLang ("th");
				break;
			case SystemLanguage.Turkish:
				SetLang ("tr");
				break;
			case SystemLanguage.Ukrainian:
				SetLang ("uk");
				break;
			case SystemLanguage.Vietnamese:
				SetLang ("vi");
				break;
			case SystemLanguage.ChineseSimplified:
				SetLang ("zh_Hans");
				break;
			case SystemLanguage.ChineseTraditional:
				SetLang ("zh_Hant");
				break;
			case SystemLanguage.Unknown:
			default:
				SetLang (defaultLang);
				break;
		}
		}
		// SetLang always assigns a non-empty code, and a system language with no case of its own
		// takes the default, so this is always true.
		if (gameLang.Length > 0) {
			return true;
		} 
		return false;
	}

	public static string GetCurrentLang ()
	{
		// Runs on every call, including every Get, so it also rewrites the stored language each
		// time.
		CheckAndSetUserLanguage ();
		return gameLang;
	}

	public static void SetLang (string lang)
	{
		if (langs.ContainsKey (lang)) {
			gameLang = lang;
		} else if (lang == "uk" || lang == "be") {
			gameLang = "ru";
		} else {
			gameLang = defaultLang;
		}
		// Saving the resolved code means later calls take the preference branch.
		PrefsUtils.Instance.Language = gameLang;
	}

	public static string Get (string key, params string[] args)
	{
		Dictionary<string, string> lang = langs [GetCurrentLang ()];
		string value;
		// A missing key or an empty translation gives the placeholder message with the key, e.g.
		// "Translation missing for reload".
		if (!lang.TryGetValue (key, out value) || string.IsNullOrEmpty (value)) {
			return string.Format (noTranslationText, key);
		}
		// Translations containing {0} need matching args, since string.Format throws
		// FormatException when a placeholder has no argument.
		return string.Format (value, args);
	}
}
