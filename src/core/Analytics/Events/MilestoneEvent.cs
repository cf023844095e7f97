/*
 * Represents a milestone analytics event whose key joins its categories and a value-suffixed name,
 * and keeps a PlayerPrefs flag under that key marking whether it was already sent.
 */
using UnityEngine;

namespace Zaltanix.Core.Analytics.Events
{
    public class MilestoneEvent : IEvent
    {
        public readonly string id;
        public readonly string name;
        public readonly string[] categories;
        public readonly float value;
        public bool HasBeenSentBefore
        {
            // PlayerPrefs.GetInt returns 0 for a key never stored, so an unset milestone reads as
            // not sent.
            get { return PlayerPrefs.GetInt(id) == 1; }
            set
            {
                PlayerPrefs.SetInt(id, value ? 1 : 0);
            }
        }
        public MilestoneEvent(string name, string[] categories, float value)
        {
            // With name "lvl", categories {"a","b"} and value 3, the name becomes "lvl_3" and the
            // id becomes "a/b/lvl_3".
            this.name = name + "_" + value;
            this.categories = categories;
            this.value = value;
            this.id = string.Empty;
            for (int i = 0; i < this.categories.Length; i++)
            {
                this.id += this.categories[i] + "/";
            }

            this.id += this.name;
        }

    }
}
