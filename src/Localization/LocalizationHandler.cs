/*
 * Stores the chosen language and logs each change. Init and ChangeLanguage differ only in the
 * logged message, and neither checks the value given.
 */
using UnityEngine;

namespace RaltaVan.Localization
{
    /// <summary>
    /// Knows the language the game's texts come from.
    /// </summary>
    public class LocalizationHandler
    {
        public string Language { get; private set; }

        public void Init(string gLanguage)
        {
            Language = gLanguage;
            Debug.Log("Localization starts in " + gLanguage);
        }

        public void ChangeLanguage(string gLanguage)
        {
            Language = gLanguage;
            Debug.Log("Localization changed to " + gLanguage);
        }
    }
}
