/*
 * On Awake, sets the Localization component on the same object to the language whose name is
 * SystemLanguage.Chinese.ToString().
 */
using UnityEngine;
public class LocalizeManager : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		Debug.Log("LocalizeManager Awake");
		var l = GetComponent<Localization> ();
		var sysLang = Application.systemLanguage;
		Debug.Log("sysLang:"+sysLang);
		if (sysLang != SystemLanguage.Japanese && sysLang != SystemLanguage.English) {
			sysLang = SystemLanguage.Chinese;
		}
		sysLang = SystemLanguage.Chinese;
		l.currentLanguage = sysLang.ToString ();
	}
}
