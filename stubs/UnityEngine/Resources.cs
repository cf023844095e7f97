// Stand-in for UnityEngine (Unity engine): Resources, loading prefabs the host registered and files under Resources/ next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        // Art types load as blank placeholders named after the asset.
        private static readonly Type[] ArtTypes = { typeof(Sprite), typeof(Texture), typeof(AudioClip), typeof(Material), typeof(Mesh), typeof(AnimationClip), typeof(U2D.SpriteAtlas) };

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim().Trim('/'); }

        internal static void ResetState() { _cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var type = systemTypeInstance ?? typeof(Object);
            var key = (path, type);
            if (_cache.TryGetValue(key, out var cached) && !Object.IsNull(cached)) return cached;
            var result = LoadUncached(path, type);
            if (result != null && !(result is GameObject) && !(result is Component)) _cache[key] = result;
            return result;
        }

        private static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = Engine.GetPrefab(path);
                if (prefab != null)
                {
                    if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
                    return prefab.GetComponent(type);
                }
                if (type != typeof(Object)) return null;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // A ScriptableObject here is read from a .json file of its fields and populated
                // onto a fresh instance, whereas Unity loads its own serialized .asset form.
                var file = Path.Combine(Root, path + ".json");
                if (!File.Exists(file)) return null;
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                JsonConvert.PopulateObject(File.ReadAllText(file), so, UnitySerialization.Settings);
                so.name = Path.GetFileName(path);
                Messages.Call(so, "Awake");
                Messages.Call(so, "OnEnable");
                return so;
            }
            if (ArtTypes.Any(a => a.IsAssignableFrom(type)) && !type.IsAbstract)
            {
                var art = (Object)Activator.CreateInstance(type, true);
                art.name = Path.GetFileName(path);
                return art;
            }
            return null;
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (dir == null || !Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }

        /// <summary>
        /// Nothing is unloaded and the load cache is not cleared in this stub, so the operation
        /// only completes; Unity's call frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return Engine.Schedule(new AsyncOperation(), null); }
    }

    // JSON in the shape the engine serializes: public and [SerializeField] fields (base classes included), no properties, no object references.
    internal sealed class UnitySerialization : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnitySerialization(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var list = new List<MemberInfo>();
            for (var t = objectType; t != null && t != typeof(object) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            return list;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.PropertyName = member.Name;
            p.Ignored = false;
            p.Readable = true;
            p.Writable = true;
            return p;
        }
    }
}
