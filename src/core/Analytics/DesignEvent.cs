/*
 * Named analytics event whose parameters, categories and numeric value are optional and stay null
 * when not given. The collections are stored as passed, not copied.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Analytics {
	public class DesignEvent : IEvent {
		public readonly string Name;
		public readonly float? Value;
		public readonly IDictionary<string, string> Parameters;
		public readonly IList<string> Categories;

		public DesignEvent(string name, IDictionary<string, string> parameters = null, IList<string> categories = null, float? value = null) {
			Name = name; Parameters = parameters; Categories = categories; Value = value;
		}
	}
}
