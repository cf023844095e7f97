namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	public static class FloatExtensions
	{
		/// <summary>
		/// The two largest units of a span of seconds, whole seconds: 3725.4 is "1h 2m".
		/// </summary>
		public static string ToShortReadableTime(this float seconds)
		{
			return ((int)seconds).ToShortReadableTime();
		}
	}
}
