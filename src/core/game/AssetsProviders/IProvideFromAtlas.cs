/*
 * Gives a sprite found by its name in an atlas.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders {
	public interface IProvideFromAtlas {
		Sprite ProvideSpriteFromAtlasByName(string name);
	}
}
