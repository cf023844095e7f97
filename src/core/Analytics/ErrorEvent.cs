/*
 * Analytics event for an error, with a name, a severity, and a message that, unlike the other two
 * fields, can be changed later.
 */
namespace Zaltanix.Core.Analytics {
    public class ErrorEvent: IEvent {
		public enum ESeverity {
			Info,
			Warning,
			Error,
			Critical,
			Debug
		}
		public readonly string Name;
		public readonly ESeverity Severity;
		public string Message;

		public ErrorEvent(string name, ESeverity severity, string message) {
			this.Name = name; this.Severity = severity; this.Message = message;
		}
	}

}
