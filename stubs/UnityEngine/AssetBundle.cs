// Stand-in for UnityEngine (Unity engine): AssetBundle and Hash128; a bundle downloaded here holds no assets.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal AssetBundle() { }

        public bool Contains(string name) { return false; }
        public string[] GetAllAssetNames() { return new string[0]; }
        public Object LoadAsset(string name) { return null; }
        public T LoadAsset<T>(string name) where T : Object { return null; }
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
        public void Unload(bool unloadAllLoadedObjects) { _destroyed = true; }
    }

    [Serializable]
    public struct Hash128 : IEquatable<Hash128>
    {
        [SerializeField] private uint _u32_0, _u32_1, _u32_2, _u32_3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { _u32_0 = u32_0; _u32_1 = u32_1; _u32_2 = u32_2; _u32_3 = u32_3; }

        public static Hash128 Parse(string hashString)
        {
            var s = (hashString ?? "").PadRight(32, '0').Substring(0, 32);
            uint P(int i) { return uint.TryParse(s.Substring(i * 8, 8), System.Globalization.NumberStyles.HexNumber, null, out var v) ? v : 0u; }
            return new Hash128(P(0), P(1), P(2), P(3));
        }

        public override string ToString() { return string.Concat(new[] { _u32_0, _u32_1, _u32_2, _u32_3 }.Select(u => u.ToString("x8"))); }
        public bool Equals(Hash128 o) { return _u32_0 == o._u32_0 && _u32_1 == o._u32_1 && _u32_2 == o._u32_2 && _u32_3 == o._u32_3; }
        public override bool Equals(object o) { return o is Hash128 h && Equals(h); }
        public override int GetHashCode() { return (int)(_u32_0 ^ _u32_1 ^ _u32_2 ^ _u32_3); }
    }
}
