/*
 * Base Unity component that displays a model of type T: Initialize runs the subclass setup hook
 * and then subscribes to events, and Show stores the model, calls the subclass render hook, then
 * Refresh. A flag tracks subscription so hooks are not doubled.
 */
using Zaltanix.Frameworks.Assertion.Systems;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
	public abstract class DisplayerBase<T> : MonoBehaviour 
	{
		public T model { get; private set; }
		public bool isSubscribedToEvents { get; private set; }
		protected abstract void ShowInternal(T element);
		[InjectOptional] protected IAssertionSystem Assert;

		public void Initialize()
		{
			InitializeInternal();
			SubscribeToEvents();
		}

		public void SubscribeToEvents()
		{
			// Unsubscribing first keeps a repeated call from registering subclass handlers twice.
			if (isSubscribedToEvents)
			{
				UnSubscribeToEvents();
			}

			SubscribeToEventsInternal();
			isSubscribedToEvents = true;
		}

		public void UnSubscribeToEvents()
		{
			if (!isSubscribedToEvents) return;

			UnSubscribeToEventsInternal();
			isSubscribedToEvents = false;
		}

		public void Show(T element)
		{
			// Assert is injected optionally, so the null check is skipped when none is bound.
			if (Assert != null)
			{
				Assert.IsNotEqual(element, null, $"Trying to show a null value in displayer {name}");
			}
			
			model = element;
			ShowInternal(element);

			Refresh();
		}

		protected virtual void InitializeInternal(){}

		public virtual void Refresh(){}

		protected virtual void SubscribeToEventsInternal(){}

		protected virtual void UnSubscribeToEventsInternal(){}
	}
}
