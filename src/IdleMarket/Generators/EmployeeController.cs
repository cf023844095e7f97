/*
 * Drives one employee slot of a generator through a cycle of phases stored in its EmployeeModel:
 * waiting to search, ready for a customer, waiting for that customer to walk over, producing, then
 * back to searching. The owner calls Tick repeatedly. SetCustomer or SetInstatnCustomer hand over
 * a PeopleController, and CustomerArrived starts production once the walker reaches the slot.
 * Production counts timeToEndProduction down against the generator's TimeToProduce and reports
 * progress to the GeneratorView. EndProducing records the statistic, reports the served person and
 * current production to MarketSystem, and restarts the search. The EmployeeView is ticked
 * alongside to animate the worker.
 */
using Zenject;

using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.Market;


namespace Zaltanix.IdleMarket.Generators
{
	public class EmployeeController
	{
		[Inject] protected IMessageBus MessageBus { get; private set; }
		[Inject] private MarketSystem _marketSystem;
		
		private EmployeeModel _model;
		private GeneratorView _generatorView;
		private GeneratorModel _generatorModel;


		private EmployeeView _view;

		/// <summary>
		/// Countdown in seconds that throttles progress-bar updates. It only moves while in
		/// PRODUCING.
		/// </summary>
		private float _nextUpdateWidget;


		/// <summary>
		/// WAIT_PEOPLE_TO_ARRIVE does not count as processing. A customer who is still walking
		/// makes this false.
		/// </summary>
		public bool IsProcessingClient => _model.phase == EmployeeModel.ePhase.PRODUCING;
		
		public EmployeeController(EmployeeModel model, GeneratorView view, GeneratorModel generatorModel)
		{
			_model = model;
			_generatorView = view;
			_generatorModel = generatorModel;
			
			// The view binds to the game object at this employee's index in the generator view.
			_view = new EmployeeView(model, view.GetEmployeeGameObject(model.Index));
		}

		public void SearchCustomers()
		{
			_model.phase = EmployeeModel.ePhase.WAITING_TO_SEARCH;
			// The random 0–0.5 s delay spreads out the moments at which employees become READY.
			_model.nextTimeSearch = UnityEngine.Time.time + UnityEngine.Random.Range(0.0f, 0.5f);
		}

		internal void Tick(float deltaTime)
		{
			// READY and WAIT_PEOPLE_TO_ARRIVE have no case. They stay until SetCustomer or
			// CustomerArrived changes the phase.
			switch (_model.phase)
			{
				case EmployeeModel.ePhase.NONE:
					// NONE does not set nextTimeSearch, so on a fresh model (value 0) the next
					// tick turns READY at once.
					_model.StartSearching();
					break;
				case EmployeeModel.ePhase.WAITING_TO_SEARCH:
					StateWaitingToSearch();
					break;
				case EmployeeModel.ePhase.PRODUCING:
					_nextUpdateWidget -= deltaTime;
					StateProducing(deltaTime);
					break;
			}

			_view.Tick(deltaTime);
		}

		internal bool IsWaitingCustomer()
		{
			return _model.phase == EmployeeModel.ePhase.READY;
		}

		private void StateProducing(float deltaTime)
		{
			_model.timeToEndProduction -= deltaTime;

			if (_model.timeToEndProduction > 0)
			{

				if (_model.timeToEndProduction > _generatorModel.TimeToProduce)
				{
					// Clamping keeps progress at or below 1. For example, if TimeToProduce drops
					// to 4 while 6 s remain, the remaining time becomes 4.
					_model.timeToEndProduction = (float)_generatorModel.TimeToProduce;
				}

				// Progress is the fraction still remaining and runs from 1 down to 0. With
				// TimeToProduce 4 and 1 s left, it is 0.25.
				UpdateProduction(_model.timeToEndProduction / (float)_generatorModel.TimeToProduce);
			}
			else
			{
				EndProducing();
			}
		}

		/// <summary>
		/// The generator's bitId is marked on the person before they walk. The flag set below arms
		/// CustomerArrived.
		/// </summary>
		internal void SetCustomer(PeopleController peopleController)
		{
			_model.peopleDispatching = peopleController;

			_model.phase = EmployeeModel.ePhase.WAIT_PEOPLE_TO_ARRIVE;
			_model.peopleDispatching.MarkHasVisited(_generatorModel.bitId);
			
			_model.remainingCustomersToArrive = true;

			_model.peopleDispatching.ComeToEmployee(this, _generatorView.GetCostumerPosition(_model.Index));
		}

		internal void SetInstatnCustomer(PeopleController peopleController)
		{
			_model.peopleDispatching = peopleController;
			_model.peopleDispatching.MarkHasVisited(_generatorModel.bitId);
			
			_model.phase = EmployeeModel.ePhase.PRODUCING;

			_model.remainingCustomersToArrive = false;
			// Skips the walk and starts part-way through production. With TimeToProduce 10,
			// between 1 and 10 s remain. Unlike StartProducing, it does not start the work
			// animation, reset the widget timer or post the started event.
			_model.timeToEndProduction = UnityEngine.Random.Range((float)_generatorModel.TimeToProduce * 0.1f, (float)_generatorModel.TimeToProduce);
			
			_generatorView.StartProduction(_model.Index);
			
			_model.peopleDispatching.SetOnEmployee(this, _generatorView.GetCostumerPosition(_model.Index));
		}

		private void StateWaitingToSearch()
		{
			if (UnityEngine.Time.time >= _model.nextTimeSearch)
			{
				_model.phase = EmployeeModel.ePhase.READY;
			}
		}

		public void StartProducing()
		{
			_model.phase = EmployeeModel.ePhase.PRODUCING;
			// A boosted generator starts at 0, so the next PRODUCING tick calls EndProducing.
			_model.timeToEndProduction = _generatorModel.IsBoosted ? 0.0f : (float)_generatorModel.TimeToProduce;
			
			_generatorView.StartProduction(_model.Index);

			_nextUpdateWidget = 0.1f;

			_view.StartWork();

			MessageBus.Notify<PeopleBuyProductStartedEvent>(new PeopleBuyProductStartedEvent());
		}

		public void CustomerArrived()
		{
			// Only the first arrival after SetCustomer starts production. Repeat calls, and calls
			// after an instant customer, are ignored.
			if (!_model.remainingCustomersToArrive) return;

			_model.remainingCustomersToArrive = false;
			StartProducing();
		}

		internal void RefreshPeoplePoint()
		{
			if (_model.peopleDispatching != null)
			{
				if (_model.phase == EmployeeModel.ePhase.PRODUCING ||
				    _model.phase == EmployeeModel.ePhase.WAIT_PEOPLE_TO_ARRIVE)
				{
					_model.peopleDispatching.SetPositionTarget(_generatorView.GetCostumerPosition(_model.Index));
				}
			}
		}

		private void UpdateProduction(float progress)
		{
			if (_nextUpdateWidget < 0)
			{
				// The code adds 0.05 instead of resetting, so after a long frame the timer can
				// stay negative and update again on the next frame.
				_nextUpdateWidget += 0.05f;
				_generatorView.UpdateProductionStatus(_model.Index, progress);
			}
		}

		public void EndProducing()
		{
			_view.StopWork();
			_generatorView.EndProduction(_model.Index);
			
			_marketSystem.AddToStatistic(QuestConstants.GetAttendedCustomerStatistic(_generatorModel.id), 1);

			// Needs peopleDispatching to be set. The id is read from that person's model.
			_marketSystem.PeopleDispatched(_model.peopleDispatching.GetModel().id, _generatorModel.GetCurrentProduction());
			
			// peopleDispatching is left set. The next customer overwrites it.
			SearchCustomers();

			MessageBus.Notify<PeopleBuyProductFinishedEvent>(new PeopleBuyProductFinishedEvent());
		}
	}
}
