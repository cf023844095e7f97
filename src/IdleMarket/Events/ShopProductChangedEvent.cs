/*
 * Message-bus event carrying a generator's model and the index of its product, both read-only
 * after construction.
 */
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;

namespace Zaltanix.IdleMarket.Events
{
	public class ShopProductChangedEvent : IMessageBusEvent
	{
		public readonly GeneratorModel generator;
		public readonly int productIndex;

		public ShopProductChangedEvent(GeneratorModel generator, int productIndex)
		{
			this.generator = generator;
			this.productIndex = productIndex;
		}
    }
}
