/*
 * Groups sprite name and GUID pairs by packing tag into AtlasData entries. It can write the whole
 * set as JSON to Assets/Resources/Atlas.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders {
	public class SpritesDB {
		[JsonProperty]
		private Dictionary<string, AtlasData> atlases = new Dictionary<string, AtlasData>();

		public int AtlasCount { get {
				return atlases.Count;
			} }

		public int SpritesCount {
			get {
				int count = 0;
				foreach (AtlasData data in atlases.Values) {
					count += data.Count;
				}
				return count;
			}
		}

		/// <summary>
		/// The first sprite with an unseen packing tag creates the AtlasData for that tag.
		/// </summary>
		internal void Add(string packingTag, string name, string guid) {
			if (!atlases.ContainsKey(packingTag)) {
				AtlasData newAtlas = new AtlasData(packingTag);
				atlases.Add(packingTag, newAtlas);
			}
			atlases[packingTag].AddSprite(name, guid);
		}

		internal List<string> GetAllPackingTags() {
			return new List<string>(atlases.Keys);
		}

		public const string PATH = "Assets/Resources/Atlas.json";
		/// <summary>
		/// Serializes this object, including the private atlases dictionary marked JsonProperty,
		/// and replaces any existing file.
		/// </summary>
		public void Save() {
			string jsonString = JsonConvert.SerializeObject(this);
			if (File.Exists(PATH)) {
				File.Delete(PATH);
			}
			using (FileStream fileStream = new FileStream(PATH, FileMode.Create)) {
				fileStream.Position = 0;
				using (StreamWriter writer = new StreamWriter(fileStream)) {
					writer.Write(jsonString);
				}
			}
		}

		/// <summary>
		/// Returns the live dictionary, so edits made through it change this database.
		/// </summary>
		internal Dictionary<string, AtlasData> GetAllSprites() {
			return atlases;
		}

		/// <summary>
		/// An out-of-range index is logged and returns null, whereas DeleteAtlas below lets the
		/// exception through.
		/// </summary>
		internal AtlasData GetAtlasAt(int index) {
			try {
				return atlases.Values.ElementAt(index);
			} catch (Exception e) {
				Debug.Log(e.ToString());
			}
			return null;
		}

		internal void DeleteAtlas(int index) {
			string key = atlases.Keys.ElementAt(index);
			atlases.Remove(key);
		}
	}
}
