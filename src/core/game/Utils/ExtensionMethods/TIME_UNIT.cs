namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	/// <summary>
	/// How a readable time shows one of its units: always, only when it is not zero, or never.
	/// </summary>
	public enum TIME_UNIT
	{
		show,
		trim,
		hide
	}
}
