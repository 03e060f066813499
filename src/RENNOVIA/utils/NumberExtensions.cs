/*
 * Shortens a long to a rounded figure with a K, M, B, T or Q suffix, or leaves it plain below
 * 1000.
 */
using System;
using System.Numerics;
using TMPro;
using UnityEngine;

namespace RENNOVIA.utils
{
	public static class NumberExtensions
	{
		private enum NumberSuffix
		{
			P = 0, // 1-999
			K = 1, // in Thousand
			M = 2, // in Millions
			B = 3, // in Billions
			T = 4, // in Trillion
			Q = 5, // in Quadrillion
		}
		
		public static string FormatNumber(this long numberToFormat, int decimalPlaces = 2)
		{
			// Values below 1 keep this plain ToString form, because no threshold matches them.
			string formattedNumber = numberToFormat.ToString();

			foreach (NumberSuffix numberSuffix in Enum.GetValues(typeof(NumberSuffix)))
			{
				double valueOfCurrentSuffix = 1.0 * Math.Pow(10, (int) numberSuffix * 3);
				string stringNumberSuffix = Enum.GetName(typeof(NumberSuffix), (int) numberSuffix);

				if ((int) numberSuffix == 0) stringNumberSuffix = string.Empty;

				// Each threshold that is met overwrites the result, so the largest wins: 1,234,567
				// first becomes 1234.57K and then 1.23M.
				if (numberToFormat >= valueOfCurrentSuffix)
				{
					formattedNumber = Math.Round(numberToFormat / valueOfCurrentSuffix, decimalPlaces) + stringNumberSuffix;
				}
			}

			return formattedNumber;
		}
	}
}
