/*
 * Lets the player cycle through six languages and switch music and sounds on or off. Each toggle's
 * State shows the current value: a language index, or 1/0 for the audio flags. A language choice
 * is applied through the localization LanguageManager and stored in PlayerPrefs.
 */
using UnityEngine;

public class SettingsScreen : CoreScreen
{
    public const string KEY_USER_LANGUAGE = "user_lang";

    /// <summary>
    /// An entry's index is the languageToggle State that stands for that language.
    /// </summary>
    readonly string[] lang_name = { "en", "fr", "de", "it", "pt", "es" };

    [SerializeField]
    CoreToggle languageToggle;
    [SerializeField]
    CoreToggle musicToggle;
    [SerializeField]
    CoreToggle soundsToggle;

    protected override void OnAwake()
    {
        base.OnAwake();

        // When the loaded language is not in the list, the toggle keeps whatever State it already
        // had.
        for (int i = 0; i < lang_name.Length; i++)
        {
            if (lang_name[i] == SmartLocalization.LanguageManager.Instance.LoadedLanguage)
            {
                languageToggle.State = i;
            }
        }

        soundsToggle.State = CoreAudio.isSounds ? 1 : 0;
        musicToggle.State = CoreAudio.isMusic ? 1 : 0;

        // Each click flips the CoreAudio flag and copies the new value into the toggle as 1 or 0.
        musicToggle.OnClicked += (CoreButton sender) => musicToggle.State = (CoreAudio.isMusic = !CoreAudio.isMusic) ? 1 : 0; ;
        soundsToggle.OnClicked += (CoreButton sender) => soundsToggle.State = (CoreAudio.isSounds = !CoreAudio.isSounds) ? 1 : 0; ;
    }

    /// <summary>
    /// In C# the remainder keeps the sign of the dividend. From State 0, (0 − 1) % 6 gives −1, and
    /// adding 6 wraps it to 5.
    /// </summary>
    void ToggleLanguageLeft(tk2dUIItem item)
    {
        int index = (languageToggle.State - 1) % lang_name.Length;

        if (index < 0)
        {
            index += lang_name.Length;
        }

        languageToggle.State = index;

        ChangeLanguage(lang_name[index]);
    }

    

    /// <summary>
    /// The index wraps forward without a sign check: from State 5, (5 + 1) % 6 gives 0.
    /// </summary>
    void ToggleLanguageRight(tk2dUIItem item)
    {
        int index = (languageToggle.State + 1) % lang_name.Length;

        languageToggle.State = index;

        ChangeLanguage(lang_name[index]);
    }

    /// <summary>
    /// The code is stored under KEY_USER_LANGUAGE, and the language manager switches immediately.
    /// </summary>
    void ChangeLanguage(string lang)
    {
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(lang);
        PlayerPrefs.SetString(KEY_USER_LANGUAGE, lang);
    }
}
