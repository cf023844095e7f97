/*
 * Declares stat kinds as named static instances of an enum-like class, with NONE returned as the
 * default value.
 */
using UnityEngine;
using Zaltanix.Lang;

namespace Zaltanix.RPG.Stats
{
	public class StatType : EnumBaseType
    {
        public StatType(string name) : base(name) { }

		public readonly static StatType NONE       = new StatType("NONE");
		
        public readonly static StatType HP         = new StatType("HP");
        public readonly static StatType MAX_HP     = new StatType("MAX_HP");

		public override EnumBaseType GetDefaultValue ()
		{
			return NONE;
		}
	}
}
