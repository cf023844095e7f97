namespace Zaltanix.Core.Analytics {
	/// <summary>
	/// An analytics event; each provider sends the kinds of event it knows and ignores the rest.
	/// </summary>
	public interface IEvent {
	}
}
