using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.corebase
{
	/// <summary>
	/// An asset bundle of the static data: where it is, its hash and CRC, and its load priority.
	/// </summary>
	public class BundleModel
	{
		public string name;
		public string hash;
		public int priority;
		public string URL;
		public uint CRC;

		[JsonIgnore]
		public Hash128 HASH
		{
			get { return Hash128.Parse(hash); }
		}
	}
}
