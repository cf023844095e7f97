/*
 * Keeps unit walk results keyed by start and end names, persisting the whole dictionary as JSON in
 * PlayerPrefs under the single key "cache". Load replaces the in-memory dictionary with the saved
 * one, so entries added since the last Save are dropped.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Zaltanix.UnitWalk {
    public class UnitWalkCache
    {
        private Dictionary<string, UnitWalkModel> _cache = new Dictionary<string, UnitWalkModel>();

        public void Initialize()
        {
        }

        /// <summary>
        /// Returns the stored model for the pair, or null if that pair was never added.
        /// </summary>
        public UnitWalkModel GetFromCache(string from, string to)
        {
            string name = BuildName(from, to);

            if (_cache.ContainsKey(name))
            {
                return _cache[name];
            }
            return null;
        }

        public void Save()
        {
            string data = JsonConvert.SerializeObject(_cache);
            PlayerPrefs.SetString("cache", data);
        }

        public void Load()
        {
            string data = PlayerPrefs.GetString("cache", "");
            // A missing save yields an empty string, which deserializes to null, so the fallback
            // leaves an empty dictionary instead of null.
            _cache = JsonConvert.DeserializeObject<Dictionary<string, UnitWalkModel>>(data) ?? new Dictionary<string, UnitWalkModel>();
        }

        public void AddToCache(string from, string to, UnitWalkModel resultModel)
        {
            var name = BuildName(from, to);

            // The first result stored for a pair is kept; later results for the same pair are
            // ignored.
            if (_cache.ContainsKey(name))
            {
                return;
            }

            // The cache keeps its own new model with the segments copied in, not the caller's
            // resultModel.
            UnitWalkModel film = new UnitWalkModel();
            resultModel.Segments.CopyTo(film.Segments, 0);
            _cache.Add(name, film);
        }

        /// <summary>
        /// Joins the two names with a hyphen, e.g. from "A" and to "B" give the key "A-B".
        /// </summary>
        private string BuildName(string from, string to)
        {
            return from + "-" + to;
        }
    }
}
