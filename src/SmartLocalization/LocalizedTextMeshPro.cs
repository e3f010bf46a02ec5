using UnityEngine;
using TMPro;

namespace SmartLocalization
{
    [RequireComponent(typeof(TextMeshPro))]
    public class LocalizedTextMeshPro : MonoBehaviour
    {
        // Our text object
        // Via RequireComponent, this component ensures that textObject always points to a valid object.
        TextMeshPro textObject;

        // The key within the localized content (within the Resources/{language}.txt file) that corresponds to the localized text to display.
        public string localizedKey = "INSERT_KEY_HERE";
    
        // Use this for initialization
        void Start()
        {
            this.textObject = GetComponent<TextMeshPro>();

            LanguageManager languageManager = LanguageManager.Instance;
            // Subscribing here keeps the text updated whenever the language changes later.
            languageManager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);

            // Applies the current language right away rather than waiting for the first change.
            OnChangeLanguage(languageManager);
        }

        // Unsubscribe from the OnChangeLanguage handler.
        void OnDestroy()
        {
            // Checked so that destroying the object during shutdown does not create a new manager
            // instance.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(OnChangeLanguage);
            }
        }

        // Whenever the language changes, update the text object with the corresponding value from the new language file.
        void OnChangeLanguage(LanguageManager thisLanguageManager)
        {
            // Reads from the singleton rather than from the argument it was passed.
            this.textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
