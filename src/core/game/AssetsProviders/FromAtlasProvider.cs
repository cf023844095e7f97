/*
 * Serves sprites from one Atlas object and asks the next provider when the Atlas has no sprite
 * with that name.
 */
using UnityEngine;
using UnityEngine.U2D;

namespace Zaltanix.Core.Game.AssetsProviders {
	class FromAtlasProvider : AssetProvider {
		Atlas atlas;
		public FromAtlasProvider(AssetProvider next, Atlas atlas) : base (next)
		{
			this.atlas = atlas;
		}
		public override void Dispose()
		{
		}

		public override T ProvideResourceByName<T>(string name, bool closeBundle, CleanType type){
			Sprite sprite = atlas.GetSprite(name);
			if(sprite == null)
			{
				return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
			} else
			{
				// The cast gives null when T is neither Sprite nor a base type of it, and that
				// case does not fall through to the next provider.
				return sprite as T;
			}
		}

		public override bool UnloadResource(string name) {
			if (nextProvider == null) {
				return false;
			}
			return nextProvider.UnloadResource(name);
		}
	}
}
