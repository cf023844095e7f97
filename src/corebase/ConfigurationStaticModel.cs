namespace zaltanix.corebase
{
	/// <summary>
	/// The game's general settings, entry "config" of the game data's "config" section. Games extend
	/// it with their own values.
	/// </summary>
	public class ConfigurationStaticModel
	{
		/// <summary>
		/// Messages the chat keeps per channel.
		/// </summary>
		public int max_history_messages;
	}
}
