using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace AutoLocalization
{
    /// <summary>
    /// One key's text in one language, as LocalizationData.xml holds it.
    /// </summary>
    public class LocalizedText
    {
        [XmlAttribute] public LocalizedTextKey Key;
        [XmlAttribute] public AvailableLanguage Language;
        [XmlText] public string Text;
    }

    /// <summary>
    /// The shown texts in each AvailableLanguage, read from LocalizationData.xml, which is built
    /// into the game.
    /// </summary>
    public class LocalizationData : SingletonScriptableObject<LocalizationData>
    {
        private readonly List<LocalizedText> texts = Load();

        private static List<LocalizedText> Load()
        {
            using (var stream = typeof(LocalizationData).Assembly.GetManifestResourceStream("LocalizationData.xml"))
            {
                return (List<LocalizedText>)new XmlSerializer(typeof(List<LocalizedText>), new XmlRootAttribute("LocalizedTexts")).Deserialize(stream);
            }
        }

        /// <summary>
        /// The key's text in the phone's language, or in English when the phone's language is not
        /// an AvailableLanguage.
        /// </summary>
        public string GetLocalizedText(LocalizedTextKey key)
        {
            AvailableLanguage language;
            if (!Enum.TryParse(Application.systemLanguage.ToString(), out language))
            {
                language = AvailableLanguage.English;
            }
            LocalizedText text = texts.FirstOrDefault(t => t.Key == key && t.Language == language)
                              ?? texts.First(t => t.Key == key && t.Language == AvailableLanguage.English);
            return text.Text;
        }
    }
}
