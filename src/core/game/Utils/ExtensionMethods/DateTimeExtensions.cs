using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	public static class DateTimeExtensions
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds since 1970-01-01 UTC; a date without a kind counts as UTC.
		/// </summary>
		public static int ToTimestamp(this DateTime date)
		{
			DateTime utc = date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date;
			return (int)(utc - Epoch).TotalSeconds;
		}

		/// <summary>
		/// The start (same time of day) of the week that holds the date, weeks starting on
		/// startOfWeek.
		/// </summary>
		public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
		{
			int difference = (7 + (date.DayOfWeek - startOfWeek)) % 7;
			return date.AddDays(-difference);
		}
	}
}
