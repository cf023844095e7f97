using System;
using System.Globalization;

namespace Zaltanix.IdleMarket
{
    /// <summary>
    /// Amounts as the market shows them: in thousands (K), millions (M), billions (B), trillions (T),
    /// then aa, ab, … az, ba, …
    /// </summary>
    public static class NumberExtensions
    {
        private static readonly string[] Units = { "", "K", "M", "B", "T" };

        /// <summary>
        /// The number with up to two decimals, and its unit: 1234 is "1.23" with unit "K".
        /// </summary>
        public static string ToShortUnit(this double value, out string unit)
        {
            double scaled = Scale(value, 2, out unit);
            return scaled.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number with no decimals, and its unit: 1999 is "1" with unit "K".
        /// </summary>
        public static string ToShortNoDecimalsUnit(this double value, out string unit)
        {
            double scaled = Scale(value, 0, out unit);
            return Math.Truncate(scaled).ToString("0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number and its unit together: 1234 is "1.23K".
        /// </summary>
        public static string ToShortUnitWithUnits(this double value)
        {
            string number = value.ToShortUnit(out string unit);
            return number + unit;
        }

        private static double Scale(double value, int decimals, out string unit)
        {
            double magnitude = Math.Abs(value);
            int index = 0;
            while (magnitude >= 1000d && index < 1000)
            {
                magnitude /= 1000d;
                index++;
            }

            // a value that rounds up to 1000 shows in the next unit: 999999 is "1M", not "1000K"
            if (decimals > 0 && Math.Round(magnitude, decimals) >= 1000d)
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
