/*
 * Message-bus event carrying a generator for an employee hire, exposed through its base type.
 */
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;

namespace Zaltanix.IdleMarket.Events
{
	public class HireEmployeeEvent : IMessageBusEvent
	{
		public GeneratorControllerBase Generator { get; }

		public HireEmployeeEvent(GeneratorController generator)
		{
			Generator = generator;
		}
	}
}
