/*
 * Chooses the game language from the device language and country when the component wakes, in up
 * to three passes over the supported languages, then marks the LanguageManager to persist across
 * scene loads. The first pass looks for a language code equal to the device language ignoring
 * case, the second for one equal to 'language-COUNTRY', and the third for any code that starts
 * with the lowercased device language. Each pass stops at its first hit, and a later pass runs
 * only if nothing has matched yet.
 */
using System;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// Setups Localization according to the device language and the supported languages of this game. Persists this
/// LocalizationManager across scenes.
/// </summary>
public class LocalizationBootstrap : MonoBehaviour
{
    private void Awake()
    {
        RefreshLanguage();
    }

    private void RefreshLanguage()
    {
        var language = DeviceUtils.LanguageCode();
        var country = DeviceUtils.CountryCode();
        // Example: language 'pt' and country 'br' give 'pt-BR', which the second pass compares
        // ignoring case.
        var languageCodeWithCountry = language + "-" + country.ToUpper();

        var supportedLanguages = LanguageManager.Instance.GetSupportedLanguages();
        SmartCultureInfo selectedLanguage = null;
        
        for (var i = 0; i < supportedLanguages.Count; i++)
        {
            var supportedLanguage = supportedLanguages[i];
            if (supportedLanguage.languageCode.ToLower() == language.ToLower())
            {
                LanguageManager.Instance.ChangeLanguage(supportedLanguage);
                selectedLanguage = supportedLanguage;
                break;
            }
        }
        
        // try to match with language and country
        if (selectedLanguage == null)
        {

            for (var i = 0; i < supportedLanguages.Count; i++)
            {
                var supportedLanguage = supportedLanguages[i];
                if (supportedLanguage.languageCode.ToLower() == languageCodeWithCountry.ToLower())
                {
                    LanguageManager.Instance.ChangeLanguage(supportedLanguage);
                    selectedLanguage = supportedLanguage;
                    break;
                }
            }
        }


        // finally try to match by language only, to stay with the correct default country
        if (selectedLanguage == null)
        {
            for (var i = 0; i < supportedLanguages.Count; i++)
            {
                var supportedLanguage = supportedLanguages[i];
                // Example: a device language 'pt' with no plain 'pt' entry picks the first listed
                // code that begins with 'pt', such as 'pt-BR'.
                if (supportedLanguage.languageCode.StartsWith(language.ToLower()))
                {
                    LanguageManager.Instance.ChangeLanguage(supportedLanguage);
                    selectedLanguage = supportedLanguage;
                    break;
                }
            }
        }
        

        if (selectedLanguage == null)
        {
            Debug.Log("Device's language is not supported");
        }
        else
        {
            Debug.Log("Selected language is " + selectedLanguage.ToString());
        }

        // Runs whether or not a language matched, so the manager is kept across scenes in either
        // case.
        LanguageManager.SetDontDestroyOnLoad();
    }
}
