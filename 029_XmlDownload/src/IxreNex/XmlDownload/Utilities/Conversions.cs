namespace IxreNex.XmlDownload.Utilities
{
	using System;

	/// <summary>
	/// Provides helper functions to convert from a string to other base types.
	/// </summary>
	public static class Conversions
	{
		/// <summary>
		/// Takes an input string.
		/// Tries to convert this string to an integer.
		/// If the value cannot be converted, it means the string is not an integer, then a default value is returned in this case.
		/// </summary>
		/// <param name="value">Input string that could be an integer value.</param>
		/// <param name="defaultValue">Default value, this is returned 'defaultValue'.</param>
		/// <returns><see cref="int"/></returns>
		public static int ToInt(string value, int defaultValue)
		{
			// Null, empty, whitespace or out-of-range input falls back to defaultValue; TryParse
			// uses the current culture.
			if (Int32.TryParse(value, out int result) == false)
			{
				result = defaultValue;
			}

			return result;
		}

		/// <summary>
		/// Same fallback as ToInt; decimal separators follow the current culture, so "1.5" and
		/// "1,5" parse differently by locale.
		/// </summary>
		public static decimal ToDecimal(string value, decimal defaultValue)
		{
			if (decimal.TryParse(value, out decimal result) == false)
			{
				result = defaultValue;
			}

			return result;
		}
	}
}
