/*
 * Chooses the game's display language at startup and exposes a localized font. Start tries the
 * device culture through the SmartLocalization LanguageManager, caches the keys and supported
 * cultures, and reads the "Font" asset. It then switches again according to
 * Application.systemLanguage, so that mapping decides the final language. It stores the system
 * language name in GLOBAL.sLocale for NotificationMgr and sends a short locale code to the cloud
 * config request. OnLanguageChanged refreshes the cached keys on later switches until OnDestroy
 * unsubscribes it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using ELNOVO.Global;

namespace ELNOVO.Manager
{
	public class LocalizationMgr : MonoBehaviour
	{
		private LanguageManager languageManager;	//Global LanguageManager instance.
		private System.Collections.Generic.List<string> currentLanguageKeys;		//List that will contain all the keys of current language.
		private System.Collections.Generic.List<SmartCultureInfo> availableLanguages; //List that will hold the the available languages.
		private Font myFont = null;
		// 싱글 톤 패턴 적용
		static public LocalizationMgr Inst = null;
		void Start ()
		{
			Inst = this;

			//Get the instance of the LanguageManager.
			languageManager = LanguageManager.Instance;
			// Null when no app language matches the device; in either case the system-language
			// switch below overrides this choice.
			SmartCultureInfo deviceCulture = languageManager.GetDeviceCultureIfSupported();
			Debug.Log("deviceCulture : " + deviceCulture);
			if(deviceCulture != null)
			{
				languageManager.ChangeLanguage(deviceCulture);
			}
			else
				Debug.Log("The device language is not available in the current application. Loading default.");

			// With no languages defined, currentLanguageKeys and availableLanguages stay null.
			if(languageManager.NumberOfSupportedLanguages > 0)
			{
				currentLanguageKeys = languageManager.GetAllKeys();
				availableLanguages = languageManager.GetSupportedLanguages();
			} 
			else
			{
				//If no language is defined in your application then post this message.
				Debug.LogError("No languages are created!, Open the Smart Localization plugin at Window->Smart Localization and create your language!");
			}


			// Runs before the system-language switch, so myFont comes from the language active at
			// this point, and OnLanguageChanged does not reread it.
			SetFont();

			// Holds the enum name, such as "German" or "ChineseSimplified", not an ISO code; the
			// chain below and NotificationMgr.SetNoti compare against these names.
			GLOBAL.sLocale = Application.systemLanguage.ToString();

			string locale = "en";

			// Subscribed before the ChangeLanguage calls below so that the switch made here also
			// refreshes currentLanguageKeys.
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
			// Each branch pairs a culture passed to ChangeLanguage with a short code for the cloud
			// config, and the two can differ: Spanish switches to "es-ES" but sends "es". Any
			// unlisted language, for example Dutch, falls through to en-US and "en".
			if (GLOBAL.sLocale.Equals ("Korean")) {
				Debug.Log ("ko");
				locale = "ko";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("ko-KR");
			} else if (GLOBAL.sLocale.Equals ("Russian")) {
				Debug.Log ("ru");
				locale = "ru";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("ru");
			} else if (GLOBAL.sLocale.Equals ("Portuguese")) {
				Debug.Log ("pt");
				locale = "pt";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("pt");
			} else if (GLOBAL.sLocale.Equals ("German")) {
				Debug.Log ("de");
				locale = "de";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("de");
			} else if (GLOBAL.sLocale.Equals ("Japanese")) {
				Debug.Log ("ja");
				locale = "ja";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("ja");
			} else if (GLOBAL.sLocale.Equals ("Spanish")) {
				Debug.Log ("es-ES");
				locale = "es";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("es-ES");
			} else if (GLOBAL.sLocale.Equals ("French")) {
				Debug.Log ("fr");
				locale = "fr";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("fr");
			} else if (GLOBAL.sLocale.Equals ("Ukrainian")) {
				Debug.Log ("uk");
				locale = "uk";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("uk");
			} else if (GLOBAL.sLocale.Equals ("Italian")) {
				Debug.Log ("it");
				locale = "it";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("it");
			}else if(GLOBAL.sLocale.Equals("ChineseSimplified")){
				Debug.Log ("zh_cn");
				locale = "zh_cn";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("zh_cn");
			}else if(GLOBAL.sLocale.Equals("ChineseTraditional")){
				Debug.Log ("zh_tw");
				locale = "zh_tw";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("zh_tw");
			}else if(GLOBAL.sLocale.Equals("Turkish")){
				Debug.Log ("tr");
				locale = "tr";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("tr");
			}else if(GLOBAL.sLocale.Equals("Indonesian")){
				Debug.Log ("id");
				locale = "id";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("id");
			}else if(GLOBAL.sLocale.Equals("Hindi")){
				Debug.Log ("hi");
				locale = "hi";
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("hi");
			}
			else {
				SmartLocalization.LanguageManager.Instance.ChangeLanguage ("en-US");
				locale = "en";
			}

			// Must come after GLOBAL.sLocale is assigned, because SetNoti reads it to pick the
			// notification text; relies on NotificationMgr.Awake having already set Inst.
			NotificationMgr.Inst.SetNoti ();

			CMPlaySDKUtils.Instance.PullCloudConfigData(locale);
		}

		void OnDestroy()
		{
			Debug.Log ("LocalizationMgr OnDestroy");
			// Unsubscribes only while a LanguageManager exists, so the event stops referencing
			// this destroyed component.
			if (SmartLocalization.LanguageManager.HasInstance) {
				SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
			}

		}


		void OnLanguageChanged(LanguageManager languageManager)
		{
			Debug.Log ("OnLanguageChanged");

			//Get all the keys of current langauage once the language is changed.
			currentLanguageKeys = languageManager.GetAllKeys();
		}

		void SetFont(){
			myFont = LanguageManager.Instance.GetFont("Font");
		}

		public Font GetFont(){
			return myFont;
		}
	}
}
