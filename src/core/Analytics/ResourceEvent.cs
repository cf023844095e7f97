/*
 * Analytics event for gaining or spending a resource.
 */
using System.Text.RegularExpressions;

namespace Zaltanix.Core.Analytics {
	public class ResourceEvent : IEvent {
		private static readonly Regex _regex = new Regex(@"[a-zA-Z]");

		public readonly EType OperationType;
		public readonly string ItemType;
		public readonly string ItemId;
		public readonly int ResourceAmount;
		public readonly string ResourceType;

		public ResourceEvent(EType eType, string itemType, string itemId, int resourceAmount, string resourceType) {
			OperationType = eType; ItemType = itemType; ItemId = itemId; ResourceAmount = resourceAmount; ResourceType = resourceType;
		}
		/// <summary>
		/// The extra names are aliases: Generate and AddedResource equal Addition, and the other
		/// three equal Substraction. A switch can therefore list only one name per value.
		/// </summary>
		public enum EType { Addition, Substraction, Generate = Addition, AddedResource = Addition, Spend = Substraction, EXPENDITURE = Substraction, RESOURCE_SPENT = Substraction }
	}
}
