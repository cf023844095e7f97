/*
 * Message-bus event carrying a generator and the level given for its product upgrade; both are
 * read-only after construction.
 */
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;

namespace Zaltanix.IdleMarket.Events
{
	public class ProductUpgradedEvent : IMessageBusEvent
	{
		public GeneratorControllerBase Generator { get; }
		public int Level { get; }

		public ProductUpgradedEvent(GeneratorControllerBase generator, int level)
		{
			Generator = generator;
			Level = level;
		}
	}
}
