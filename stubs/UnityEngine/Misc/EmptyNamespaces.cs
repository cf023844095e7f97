// Stand-in for UnityEngine (Unity engine): namespaces the game names in a using but takes no type from (AI, Android, Serialization, SocialPlatforms.Impl).
namespace UnityEngine.AI { internal static class NamespaceMarker { } }
namespace UnityEngine.Android { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms.Impl { internal static class NamespaceMarker { } }
