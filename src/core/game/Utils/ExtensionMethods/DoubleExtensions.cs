using System.Globalization;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	public static class DoubleExtensions
	{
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
	}
}
