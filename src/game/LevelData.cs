/*
 * Model with a settable Id and a public text field.
 */
using Zaltanix.Frameworks.MVC;
using UnityEngine;

namespace zaltanix.game
{
    public class LevelData : IModel
    {
		public string Id { get; set; }
        public string text;
    }
}
