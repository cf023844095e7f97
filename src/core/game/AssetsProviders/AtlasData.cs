/*
 * Maps sprite names to GUID strings for one packing tag. It is serialized to JSON through the
 * spriteAtlas field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders {
	[Serializable]
	public class AtlasData {
		[JsonProperty]
		public Dictionary<string, string> spriteAtlas = new Dictionary<string, string>();
		public int Count {
			get {
				return spriteAtlas.Count;
			}
		}
		public string Name { get; private set; }
		public AtlasData(string name) {
			Name = name;
		}

		public void AddSprite(string name, string guid) {
			// An existing name keeps its first GUID, and the new one is dropped without notice.
			if (!spriteAtlas.ContainsKey(name)) {
				try {
					spriteAtlas.Add(name, guid);
				} catch (Exception e) {
					Debug.Log(e.Message);
				}
			}
		}

		public List<string> GetAllGUID() {
			return new List<string>(spriteAtlas.Values);
		}

		/// <summary>
		/// Indexes follow the dictionary's enumeration order, the same order GetAllGUID returns. An
		/// index past the end throws.
		/// </summary>
		internal string GetGUIDAt(int index) {
			return spriteAtlas.Values.ElementAt(index);
		}

		internal void DeleteGUID(string GUID) {

		}
		/// <summary>
		/// Names that are not present are ignored.
		/// </summary>
		internal void Delete(string itemToDelete) {
			if (spriteAtlas.ContainsKey(itemToDelete)) {
				spriteAtlas.Remove(itemToDelete);
			}
		}

		internal void Delete(List<string> itemsToDelete) {
			foreach (string item in itemsToDelete) {
				Delete(item);
			}
		}
	}
}
