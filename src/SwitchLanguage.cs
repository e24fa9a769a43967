/*
 * Sets Localization.language from saved preferences. A saved LocalLanguageKey wins. Otherwise the
 * system language is used if it appears both in the comma-separated SelectLanguageKey list and in
 * Localization.knownLanguages; if not, the first list entry is used.
 */
using UnityEngine;

public class SwitchLanguage : MonoBehaviour
{
	private static SwitchLanguage instance;

	public bool autoSwitch;

	public static SwitchLanguage Instance {
		get {
			if (instance == null) {
				instance = new SwitchLanguage ();
			}
			return instance;
		}
	}

	int languagekey = 0;
    string[] languageArray;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Removes this component on its first frame; the GameObject stays.
        Destroy(this);
	}

	//add temporary for PC Test
    public void SetLanguage()
    {
        languageArray = PlayerPrefs.GetString("SelectLanguageKey").ToString().Split(',');

        if (PlayerPrefs.HasKey("LocalLanguageKey"))
        {
            Localization.language = PlayerPrefs.GetString("LocalLanguageKey");
        }
        else
        {
            // The enum name, such as "French", is compared as it is. With the list
            // "English,French", a French system picks French if it is known, and a German system
            // falls back to English.
            string systemLanguageName = ((SystemLanguage)Application.systemLanguage).ToString();
            var isUseSystemLanguage = false;
            foreach(var systemLan in languageArray)
            {
                if (systemLanguageName == systemLan)
                {
                    isUseSystemLanguage = true;
                    break;
                }
            }

            if (isUseSystemLanguage)
            {
                //checking if we have the right language
                var isKnowLanguage = false;
                for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
                {
                    if (systemLanguageName == Localization.knownLanguages[i])
                    {
                        isKnowLanguage = true;
                        Localization.language = systemLanguageName;
                        break;
                    }
                }

                if (!isKnowLanguage)
                {
                    Localization.language = languageArray[0];
                }
            }
            else
            {
                Localization.language = languageArray[0];
            }
        }
       
    }
}
