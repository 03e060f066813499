using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace RENNOVIA.utils
{
	public static class StringUtil
	{
		/// <summary>
		/// Fixed en-US rules without user overrides, so title casing does not vary with device
		/// settings.
		/// </summary>
		private static readonly CultureInfo cultureInfo = new CultureInfo("en-US", false); 

		public static string getFormatKiloMoney(int _money)
		{
			// No currency sign; 15000 gives "15K".
			return NumberExtensions.FormatNumber(_money, 2);
		}

		/// <summary>
		/// Format the given integer into currency, by separating thousands with a ','.
		/// </summary>
		/// <param name="_money"> Given integer to be converted to currency. </param>
		/// <param name="_usingPositiveMark">
		/// If true, will add a '+' mark to the front of a non negative integer.
		/// By default it's false.
		/// </param>
		/// <returns> </returns>
		public static string getFormattedMoney(this int _money, bool _usingPositiveMark = false)
		{
			// -1234 gives "-$1,234". Zero counts as non-negative, so it can show "+$0".
			if (_money < 0)
			{
				int moneyAbs = _money * -1;
				return "-$" + string.Format(CultureInfo.InvariantCulture, "{0:n0}", moneyAbs);
			}
			else
			{
				if (_usingPositiveMark)
					return "+$" + string.Format(CultureInfo.InvariantCulture, "{0:n0}", _money);
				else
					return "$" + string.Format(CultureInfo.InvariantCulture, "{0:n0}", _money);
			}
		}
		
		/// <summary>
		/// Format the given number with a ','.
		/// </summary>
		/// <param name="_number"> Given integer to be formatted. </param>
		/// <returns> </returns>
		public static string getFormattedInteger(this int _number)
		{
			// 1234567 gives "1,234,567" whatever the device culture.
			return _number.ToString("n0", CultureInfo.InvariantCulture);
		}

		public static string getColoredText(this string _text, string _hexColor)
		{
			// TextMeshPro rich-text tag; the colour string is inserted as given.
			_text = "<color=" + _hexColor + ">" + _text + "</color>";
			return _text;
		}

		public static string getBoldText(this string _text)
		{
			_text = "<b>" + _text + "</b>";
			return _text;
		}

		public static string getCustomTextSize(this string _text, float _size)
		{
			_text = "<size=" + _size.ToString() + ">" + _text + "</size>";
			return _text;
		}

		public static string base64Encode(this string _plainText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(_plainText));
		}

		public static string base64Decode(this string _base64EncodedData)
		{
			// Throws FormatException when the input is not valid Base64.
			byte[] base64EncodedBytes = Convert.FromBase64String(_base64EncodedData);
			return Encoding.UTF8.GetString(base64EncodedBytes);
		}

		public static string removeNumber(this string _text)
		{
			string currentString = _text;
			// Only ASCII digits 0-9 are removed: "a1b22" becomes "ab".
			for (int i = 0; i < 10; i++)
				currentString = currentString.Replace(i.ToString(), string.Empty);
			return currentString;
		}

		public static string removeTrailingCharacter(this string _text, char _char)
		{
			// Removes only the trailing run: "1.500" with '0' gives "1.5".
			for (int i = _text.Length - 1; i >= 0 && _text[i] == _char; i--)
				_text = _text.Remove(i, 1);
			return _text;
		}


		public static string convertPascalToKebabCase(this string _input)
		{
			if (string.IsNullOrEmpty(_input))
				return _input;

			StringBuilder kebabCaseString = new StringBuilder();
			// Every capital after the first gets a dash: "HPBar" becomes "h-p-bar".
			kebabCaseString.Append(char.ToLower(_input[0]));

			for (int i = 1; i < _input.Length; i++)
			{
				char currentChar = _input[i];

				if (char.IsUpper(currentChar))
				{
					kebabCaseString.Append('-');
					kebabCaseString.Append(char.ToLower(currentChar));
				}
				else
				{
					kebabCaseString.Append(currentChar);
				}
			}

			return kebabCaseString.ToString();
		}

		public static string convertKebabToPascalCase(this string _kebabCase)
		{
			if (string.IsNullOrEmpty(_kebabCase))
				return _kebabCase;

			// This line will split _kebabCase whenever it encounters '-' as a delimiter.
			string[] _kebabCaseParts = _kebabCase.Split(new[] { '-' }, StringSplitOptions.None);

			// Creates storage for a bunch of our characters.
			string _pascal = string.Empty;

			// In this loop, where it cycles through each word, and assigns the appropriate letter to be capitalized. 
			foreach (string part in _kebabCaseParts)
			{
				// Empty parts from doubled or edge dashes are dropped. Lowering first turns "HP"
				// into "Hp".
				if (!string.IsNullOrEmpty(part))
				{
					_pascal += cultureInfo.TextInfo.ToTitleCase(part.ToLower());
				}
			}
			
			return _pascal;
		}
		
		public static string convertKebabToTitleCase(this string _kebabCase)
		{
			if (string.IsNullOrEmpty(_kebabCase))
				return _kebabCase;

			string titleCase = _kebabCase.Replace('-', ' ');

			// The text is not lowered first, so all-caps words stay as they are: "HP-bar" gives
			// "HP Bar".
			return cultureInfo.TextInfo.ToTitleCase(titleCase);
		}
	}
}
