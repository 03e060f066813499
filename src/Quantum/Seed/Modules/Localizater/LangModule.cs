using System.Collections.Generic;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;

namespace Quantum.Seed.Modules.Localizater
{
    /// <summary>
    /// Languages and translation. The English text is the key, and English is the language whose
    /// texts are the keys themselves; the demo edition offers English only, so no other table
    /// ships.
    /// </summary>
    public class LangModule : MonoObject
    {
        private readonly List<string> languages = new List<string>();
        private readonly List<ILangSubscriber> subscribers = new List<ILangSubscriber>();
        private string activeLanguage = "";

        /// <summary>
        /// Sets the offered languages; the active one stays if still offered, else it is the first.
        /// </summary>
        public void load(List<string> _langIds)
        {
            languages.Clear();
            languages.AddRange(_langIds);
            if (!languages.Contains(activeLanguage))
            {
                activeLanguage = languages.Count > 0 ? languages[0] : "";
            }
        }

        public List<string> getLanguages()
        {
            return new List<string>(languages);
        }

        public string getActiveLanguage()
        {
            return activeLanguage;
        }

        /// <summary>
        /// -1 when the language is not offered.
        /// </summary>
        public int getIndexLanguage(string _language)
        {
            return languages.IndexOf(_language);
        }

        /// <summary>
        /// Only an offered language is taken; the subscribers then set their texts again.
        /// </summary>
        public void setActiveLanguage(string _language)
        {
            if (!languages.Contains(_language))
            {
                return;
            }
            activeLanguage = _language;
            foreach (ILangSubscriber subscriber in new List<ILangSubscriber>(subscribers))
            {
                subscriber.refreshTranslatedTexts();
            }
        }

        public void subscribe(ILangSubscriber _subscriber)
        {
            if (!subscribers.Contains(_subscriber))
            {
                subscribers.Add(_subscriber);
            }
        }

        public void unsubscribe(ILangSubscriber _subscriber)
        {
            subscribers.Remove(_subscriber);
        }

        public string translate(string _text)
        {
            return LangExtension.format(_text);
        }
    }
}
