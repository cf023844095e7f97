/*
 * Mutable state for one employee slot, written by EmployeeController. Index is fixed at
 * construction and selects the slot's objects in GeneratorView.
 */
using Zaltanix.IdleMarket.People;


namespace Zaltanix.IdleMarket.Generators
{
	public class EmployeeModel
	{
		public enum ePhase
		{
			NONE,
			WAITING_TO_SEARCH,
			READY,
			WAIT_PEOPLE_TO_ARRIVE,
			PRODUCING,
		}
		

		public int Index { get; private set; }

		public ePhase phase;
		public float nextTimeSearch;

		public bool remainingCustomersToArrive;
		public float timeToEndProduction;

		public PeopleController peopleDispatching;

		
		public EmployeeModel(int index)
		{
			Index = index;
		}

		public void StartSearching()
		{
			phase = ePhase.WAITING_TO_SEARCH;
		}
	}
}
