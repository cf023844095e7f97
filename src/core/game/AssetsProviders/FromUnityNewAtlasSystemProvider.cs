/*
 * Looks up sprites by name in a list of Unity SpriteAtlas assets, where the first match in list
 * order wins. Misses and unload requests go to the next provider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace Zaltanix.Core.Game.AssetsProviders {
	class FromUnityNewAtlasSystemProvider : AssetProvider {
		List<SpriteAtlas> atlases;
		public FromUnityNewAtlasSystemProvider(AssetProvider next, List<SpriteAtlas> atlases) : base(next)
		{
			this.atlases = atlases;
		}
		public override void Dispose()
		{
		}

		public override T ProvideResourceByName<T>(string name, bool closeBundle, CleanType type){
			Sprite sprite = null;
			foreach(SpriteAtlas atlas in atlases)
			{
				sprite = atlas.GetSprite(name);
				if(sprite != null) {
					break;
				}
			}
			// A miss is forwarded without a null check, so a next provider must be set before any
			// lookup.
			if(sprite == null)
			{
				return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
			} else
			{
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
