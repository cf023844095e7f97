using System;
using System.Globalization;
using System.Text;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	public static class IntExtensions
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// The two largest units of a span of seconds: 3725 is "1h 2m", 45 is "45s".
		/// </summary>
		public static string ToShortReadableTime(this int seconds)
		{
			return ToLongReadableTime(seconds, 2);
		}

		/// <summary>
		/// A span of seconds in days, hours, minutes and seconds ("1d 2h 3m 4s"), largest first.
		/// maxUnits limits how many units are written (-1: all); each unit can be shown always,
		/// only when not zero (trim) or never. Zero seconds is "0s".
		/// </summary>
		public static string ToLongReadableTime(this int time, int maxUnits = -1,
			TIME_UNIT days = TIME_UNIT.trim, TIME_UNIT hours = TIME_UNIT.trim,
			TIME_UNIT minutes = TIME_UNIT.trim, TIME_UNIT seconds = TIME_UNIT.trim)
		{
			bool negative = time < 0;
			long left = Math.Abs((long)time);
			long[] values = { left / 86400, left % 86400 / 3600, left % 3600 / 60, left % 60 };
			string[] suffixes = { "d", "h", "m", "s" };
			TIME_UNIT[] modes = { days, hours, minutes, seconds };

			var text = new StringBuilder();
			int written = 0;
			bool started = false;
			for (int i = 0; i < values.Length; i++)
			{
				if (maxUnits >= 0 && written >= maxUnits) break;
				if (modes[i] == TIME_UNIT.hide) continue;
				if (modes[i] == TIME_UNIT.trim && values[i] == 0)
				{
					// once a larger unit is written, a zero unit still counts towards maxUnits
					if (started) written++;
					continue;
				}

				if (text.Length > 0) text.Append(' ');
				text.Append(values[i]).Append(suffixes[i]);
				started = true;
				written++;
			}

			if (text.Length == 0)
			{
				text.Append("0s");
			}

			return negative ? "-" + text : text.ToString();
		}

		/// <summary>
		/// The UTC date of a Unix timestamp; a span of seconds read as a time of day.
		/// </summary>
		public static DateTime ToDateTime(this int timestamp)
		{
			return Epoch.AddSeconds(timestamp);
		}

		/// <summary>
		/// The number with dots between its thousands: 1234567 is "1.234.567".
		/// </summary>
		public static string ToDotSeparated(this int value, string format = "N0")
		{
			return ((double)value).ToDotSeparated(format);
		}
	}
}
