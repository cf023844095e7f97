/*
 * Message-bus event carrying the generator controller of the shop that was built.
 */
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;

namespace Zaltanix.IdleMarket.Events
{
	public class ShopBuildEvent : IMessageBusEvent
	{
		public readonly GeneratorController Generator;

		public ShopBuildEvent(GeneratorController generator)
		{
			Generator = generator;
		}
    }
}
