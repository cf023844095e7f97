using System;
using System.Globalization;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	public static class DoubleExtensions
	{
		private static readonly string[] Units = { "", "K", "M", "B", "T" };

		/// <summary>
		/// The number in thousands, millions… with up to two decimals, and its unit: 1234 is "1.23"
		/// with unit "K". Past "T" the units are aa, ab, … az, ba, …
		/// </summary>
		public static string ToShortUnit(this double value, out string unit)
		{
			double scaled = Scale(value, out unit);
			return scaled.ToString("0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// As ToShortUnit, rounded down to a whole number: 1999 is "1" with unit "K".
		/// </summary>
		public static string ToShortNoDecimalsUnit(this double value, out string unit)
		{
			double scaled = Scale(value, out unit);
			return Math.Truncate(scaled).ToString("0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The number with dots between its thousands: 1234567 is "1.234.567".
		/// </summary>
		public static string ToDotSeparated(this double value, string format = "N0")
		{
			var numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
			numberFormat.NumberGroupSeparator = ".";
			numberFormat.NumberDecimalSeparator = ",";
			return value.ToString(format, numberFormat);
		}

		private static double Scale(double value, out string unit)
		{
			double magnitude = Math.Abs(value);
			int index = 0;
			while (magnitude >= 1000d && index < 1000)
			{
				magnitude /= 1000d;
				index++;
			}

			// a value that rounds up to 1000 goes to the next unit: 999999 is "1M", not "1000K"
			if (Math.Round(magnitude, 2) >= 1000d)
			{
				magnitude /= 1000d;
				index++;
			}

			unit = GetUnit(index);
			return value < 0 ? -magnitude : magnitude;
		}

		private static string GetUnit(int index)
		{
			if (index < Units.Length) return Units[index];

			int letters = index - Units.Length;
			char first = (char)('a' + letters / 26 % 26);
			char second = (char)('a' + letters % 26);
			return new string(new[] { first, second });
		}
	}
}
