/*
 * Builds Resources paths for market and parking prefabs by evolution prefix and level, and finds
 * or loads them. When a level is missing, it falls back to lower levels. Find methods return a
 * path, or an empty string once the level drops below zero. Load methods return the prefab, or
 * null in that case. Each missing level logs a warning before retrying one level lower.
 */
using System.Text;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public static class ResourcesUtils
    {
        /// <summary>
        /// Tests existence by fully loading the asset, so every check costs a Resources.Load.
        /// </summary>
        public static bool Exist(string prefabPath)
        {
            return Resources.Load(prefabPath) != null;
        }

        /// <summary>
        /// An empty or null prefix is left out together with its underscore. For example, prefix
        /// "x" with 3 shops gives SuperMarket/market/market_x_lvl_3, and with no prefix it gives
        /// SuperMarket/market/market_lvl_3.
        /// </summary>
        public static string GenerateMarketPrefabPath(string evolutionPrefix, int shopsBuilt)
        {
            var pathBuilder = new StringBuilder();
            {
                pathBuilder.Append("SuperMarket/market/market_");
                if (!string.IsNullOrEmpty(evolutionPrefix))
                {
                    pathBuilder.Append(evolutionPrefix);
                    pathBuilder.Append("_");
                }
                pathBuilder.Append("lvl_");
                pathBuilder.Append(shopsBuilt);
            }
            return pathBuilder.ToString();
        }

        /// <summary>
        /// Same layout as the market path under the parking folder; for example, prefix "x" at
        /// level 2 gives SuperMarket/parking/parking_x_lvl_2.
        /// </summary>
        public static string GenerateParkingPrefabPath(string evolutionPrefix, int level)
        {
            var pathBuilder = new StringBuilder();
            {
                pathBuilder.Append("SuperMarket/parking/parking_");
                if (!string.IsNullOrEmpty(evolutionPrefix))
                {
                    pathBuilder.Append(evolutionPrefix);
                    pathBuilder.Append("_");
                }
                pathBuilder.Append("lvl_");
                pathBuilder.Append(level);
            }
            return pathBuilder.ToString();
        }

        /// <summary>
        /// Recurses down one level per missing prefab. For example, if only level 1 exists and
        /// shopsBuilt is 3, it checks 3, then 2, then 1 and returns the level-1 path. If nothing
        /// exists down to 0, it returns an empty string. Recursion depth equals the number of
        /// missing levels.
        /// </summary>
        public static string FindMarketPrefabPath(string evolutionPrefix, int shopsBuilt)
        {
            if (shopsBuilt < 0)
                return string.Empty;

            string prefabPath = GenerateMarketPrefabPath(evolutionPrefix, shopsBuilt);

            if (!Exist(prefabPath))
            {
                Debug.LogWarning("#Resources# No market prefab exists at path " + prefabPath + ". Trying with the previous one.");
                return FindMarketPrefabPath(evolutionPrefix, shopsBuilt - 1);
            }

            return prefabPath;
        }

        /// <summary>
        /// Same downward search as the market lookup, applied to parking paths; it returns an empty
        /// string once the level goes below zero.
        /// </summary>
        public static string FindParkingPrefabPath(string evolutionPrefix, int level)
        {
            if (level < 0)
                return string.Empty;

            string prefabPath = GenerateParkingPrefabPath(evolutionPrefix, level);

            if (!Exist(prefabPath))
            {
                Debug.LogWarning("#Resources# No parking prefab exists at path " + prefabPath + ". Trying with the previous one.");
                return FindParkingPrefabPath(evolutionPrefix, level - 1);
            }

            return prefabPath;
        }

        /// <summary>
        /// Like the find method but returns the loaded prefab, or null if no level from shopsBuilt
        /// down to 0 has one. Each miss logs twice: once in LoadPrefab and once here.
        /// </summary>
        public static GameObject LoadMarketPrefab(string evolutionPrefix, int shopsBuilt)
        {
            if (shopsBuilt < 0)
                return null;

            string prefabPath = GenerateMarketPrefabPath(evolutionPrefix, shopsBuilt);
            GameObject marketPrefab = LoadPrefab(prefabPath);

            if (marketPrefab == null)
            {
                Debug.LogWarning("#Resources# Missing market prefab for " + shopsBuilt + " shops with prefix " + evolutionPrefix + ". Trying to load previous prefab.");
                return LoadMarketPrefab(evolutionPrefix, shopsBuilt - 1);
            }

            return marketPrefab;
        }

        /// <summary>
        /// Downward fallback load for parking prefabs, returning null when no level down to 0 has
        /// one.
        /// </summary>
        public static GameObject LoadParkingPrefab(string evolutionPrefix, int level)
        {
            if (level < 0)
                return null;

            string prefabPath = GenerateParkingPrefabPath(evolutionPrefix, level);
            GameObject parkingPrefab = LoadPrefab(prefabPath);

            if (parkingPrefab == null)
            {
                Debug.LogWarning("#Resources# Missing parking prefab for level " + level + " with prefix " + evolutionPrefix + ". Trying to load previous prefab.");
                return LoadParkingPrefab(evolutionPrefix, level - 1);
            }

            return parkingPrefab;
        }

        public static GameObject LoadPrefab(string prefabPath)
        {
            return LoadPrefab<GameObject>(prefabPath);
        }

        /// <summary>
        /// Object here is UnityEngine.Object, because System is not imported. A missing asset
        /// returns null after logging a warning, and callers must handle that null.
        /// </summary>
        public static T LoadPrefab<T>(string prefabPath) where T : Object
        {
            T prefab = Resources.Load<T>(prefabPath);

            if (prefab == null)
            {
                Debug.LogWarning("#Resources# No prefab found in resources at path " + prefabPath);
            }

            return prefab;
        }
    }
}
