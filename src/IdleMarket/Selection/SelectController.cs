/*
 * Defines the categories a selectable object can belong to: zone, checkout, parking, office, none
 * and invalid. Each selectable holds its category in a public field.
 */
using zaltanix.macrotech.events.custom;
using Zaltanix.IdleMarket.Events;
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.World.Interaction;
using zaltanix.coreserver.calls;
using Animator = UnityEngine.Animator;

namespace Zaltanix.IdleMarket.Selection
{
	public partial class SelectController : MonoBehaviour
	{
		public enum eType
		{
			ZONE,
			CHECKOUT,
			PARKING,
			OFFICE,
			NONE,
			INVALID
		}
		
		public eType type; 
	}
}
