using System;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders {
	// the sprite atlases AssetManager loads from bundles, by name
	public class CustomAtlasSettings : ScriptableObject {
		public AtlasesNames Atlases = new AtlasesNames();

		[Serializable]
		public class AtlasesNames {
			public string[] BundleAtlasesNames = new string[0];
		}
	}
}
