using System;
using System.Text.RegularExpressions;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	public static class StringExtensions
	{
		/// <summary>
		/// The value of the enum whose name is the text (any case), or defaultValue when the text
		/// names none.
		/// </summary>
		public static T ToEnum<T>(this string value, T defaultValue) where T : struct
		{
			T result;
			if (string.IsNullOrEmpty(value) || !Enum.TryParse(value.Trim(), true, out result) || !Enum.IsDefined(typeof(T), result))
			{
				return defaultValue;
			}
			return result;
		}

		/// <summary>
		/// The words of the text joined by dashes: each run of spaces and underscores becomes one
		/// dash ("Video Watched" gives "Video-Watched").
		/// </summary>
		public static string ToDashSeparated(this string value)
		{
			return Regex.Replace(value.Trim(' ', '_'), "[ _]+", "-");
		}
	}
}
