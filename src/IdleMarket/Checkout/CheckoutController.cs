/*
 * Runs one checkout counter as a queue. People are added with Place or SetPeopleOnQueue, and on
 * each tick the counter either waits for the front person to reach the counter or counts down a
 * processing timer. When the timer runs out, MarketSystem checks out the front person, who is then
 * removed. The rest of the queue re-enters, a random sound plays, and finish and payment events
 * are published.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Events;

namespace Zaltanix.IdleMarket.Checkout
{
	public class CheckoutController : GeneratorControllerBase
	{
        private enum ePhase
        {
			WAITING,
			PROCESSING
		}

		[Inject] MarketSystem _marketSystem = null;
		[Inject] Core.Game.Audio.AudioSystem _audioSystem = null;

		[SerializeField]
		Vector3 displacementQueue = Vector3.zero;
		
		private ePhase _phase;
		private float processingTimeLeft;
		private float _nextUpdateWidget;

		private AudioSource _audioSource;
        
        public GeneratorView GeneratorView => _view as GeneratorView;

		private float _processingDuration;

		public override void Init(GeneratorModel model)
        {
			base.Init(model);
			_phase = ePhase.WAITING;

			_audioSource = GetComponentInChildren<AudioSource>();
        }

		#region Queue
		public bool CanPlaceNew()
		{
			// Example: with MaxQueue 4 and four people queued, this returns false; a counter at
			// level 0 never accepts anyone.
			return _model.level > 0 && _model.queueCheckout.Count < _model.MaxQueue;
		}

		public int GetQueueSize()
		{
			return _model.queueCheckout.Count;
		}

		public void Place(PeopleController man)
		{
			_model.queueCheckout.Add(man);
			man.EnterCheckout(this);
		}

		public Vector3 GetPositionInQueue(int man)
		{
			for (int i = 0; i < _model.queueCheckout.Count; i++)
				if (_model.queueCheckout[i].GetId() == man)
					return _view.GetCostumerPosition(0) + displacementQueue * (float)i;
			return Vector3.zero;
		}

		public void SetPeopleOnQueue(PeopleController man)
		{
			_model.queueCheckout.Add(man);
			man.EnterCheckout(this);
			man.SetOnCheckout(GetPositionInQueue(man.GetModel().id));

			if (_model.queueCheckout.Count == 1)
				RefreshQueue();
		}
		#endregion

		#region Tick
		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);

			switch (_phase)
			{
				case ePhase.WAITING:
					if (_model.queueCheckout.Count > 0 && _model.queueCheckout[0].InCheckoutPosition())
						StartProcessing();
					break;
				case ePhase.PROCESSING:
					processingTimeLeft -= deltaTime;
					if (processingTimeLeft > 0)
					{
						_nextUpdateWidget -= deltaTime;
						UpdateProcessing();
					}
					else
						EndProcessing();
					break;
			}
		}

		public double GetCurrentProduction()
		{
			return _model.GetCurrentProduction();
		}
		#endregion

		private void RefreshQueue()
		{
			foreach (PeopleController people in _model.queueCheckout)
				people.EnterCheckout(this);
		}

		#region Processing
		private void StartProcessing()
		{
			_phase = ePhase.PROCESSING;
			// The duration is 60 divided by production, so a production of 30 gives 2 seconds.
			// When boosted it is 0, and the next tick ends processing before UpdateProcessing can
			// divide by it.
			_processingDuration = _model.IsBoosted ? 0f : 60f / (float)_model.GetCurrentProduction();
			processingTimeLeft = _processingDuration;

			GeneratorView.StartProduction(0);
			// Widget updates are throttled: the first comes after 0.05 seconds, then one every 0.1
			// seconds.
			_nextUpdateWidget = 0.05f;

			MessageBus.Notify<PeopleCheckoutStartedEvent>(new PeopleCheckoutStartedEvent());
		}

		private void UpdateProcessing()
		{
			float percentLeft = processingTimeLeft / _processingDuration;

			if (_nextUpdateWidget <= 0)
			{
				GeneratorView.UpdateProductionStatus(0, percentLeft);
				_nextUpdateWidget += 0.1f;
			}
		}

		private void EndProcessing()
		{
			PeopleController peopleController = _model.queueCheckout[0];

			_marketSystem.Checkout(peopleController.GetId());
			_model.queueCheckout.RemoveAt(0);

			// The remaining people are told to enter the checkout again once the front place is
			// freed.
			RefreshQueue();

			_phase = ePhase.WAITING;
			GeneratorView.EndProduction(0);
			PlayRandomCheckout();

			MessageBus.Notify<PeopleCheckoutFinishedEvent>(new PeopleCheckoutFinishedEvent());
            MessageBus.Notify<PeoplePayInCheckoutEvent>(new PeoplePayInCheckoutEvent(peopleController, this));
        }
        #endregion

        protected override void OnBoostStarted()
        {
			// A boost finishes the person being served at once.
			if (_phase == ePhase.PROCESSING)
				EndProcessing();
        }

        void PlayRandomCheckout()
		{
			// Integer Random.Range excludes its upper bound: values 0 to 5 out of 0 to 99 give a 6
			// percent chance of a happy-client clip, and the number suffix runs from 1 to 4.
			string clipName = Random.Range(0, 100) <= 5 ? "happy_client_" : "cash_register_";
			int count = Random.Range(1, 5);
			string temp = clipName + count;

			if (_audioSource == null)
				_audioSource = GetComponentInChildren<AudioSource>();

			_audioSource.clip = _audioSystem.FindClip(temp, Core.Game.Audio.AudioSystem.ECategory.SFX);
			_audioSource.Play();
		}
    }
}
