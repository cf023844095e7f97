using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders {
	// the sprites packed in the atlas asset "SpriteAtlas" of the Resources folder, found by name after Setup
	public class Atlas : ScriptableObject {
		public Sprite[] sprites = new Sprite[0];

		private Dictionary<string, Sprite> _spritesByName;

		public void Setup() {
			_spritesByName = new Dictionary<string, Sprite>();
			foreach (Sprite sprite in sprites) {
				if (sprite != null) {
					_spritesByName[sprite.name] = sprite;
				}
			}
		}

		// null when the atlas holds no sprite of that name
		public Sprite GetSprite(string name) {
			if (_spritesByName == null) {
				Setup();
			}
			_spritesByName.TryGetValue(name, out Sprite sprite);
			return sprite;
		}
	}
}
