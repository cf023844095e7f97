/*
 * Publishes the current scene's container through a static property; a null context clears it
 * instead of throwing.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.injection
{
	public class InjectionSystem
	{
		public static DiContainer Zenject { get; private set; }

		public static void UpdateContext(SceneContext context)
		{
			if (context == null)
			{
                Zenject = null;
				return;
			}
			Zenject = context.Container;
		}
	}
}
