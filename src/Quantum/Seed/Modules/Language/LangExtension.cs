using Quantum.Seed.Modules.Localizater;

namespace Quantum.Seed.Modules.Language
{
    public static class LangExtension
    {
        /// <summary>
        /// Line break token of the texts.
        /// </summary>
        public const string ENTER_TOKEN = "{ENTER}";

        /// <summary>
        /// The English text is the key. Gives the text in the active language, with {ENTER} made a
        /// line break; other tokens stay for the caller to replace.
        /// </summary>
        public static string translate(this string _text)
        {
            LangModule lang = Facades.Seed.Lang;
            return lang != null ? lang.translate(_text) : format(_text);
        }

        /// <summary>
        /// Turns the tokens of a translated text into what they stand for.
        /// </summary>
        public static string format(string _text)
        {
            if (string.IsNullOrEmpty(_text))
            {
                return _text;
            }
            return _text.Replace(ENTER_TOKEN, "\n");
        }
    }
}
