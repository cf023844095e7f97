/*
 * An editor-created asset holding one game id string, bound by the video ad installer.
 */
using UnityEngine;

namespace zaltanix.video
{
    [CreateAssetMenu(fileName = "IronSourceSettings", menuName = "Zaltanix/IronSource Settings")]
    public class IronSourceSettings : ScriptableObject
    {
        public string gameId;
    }
}
