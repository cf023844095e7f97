using System;
using zaltanix.input;
using UnityEngine;
using Zenject;

namespace zaltanix.tutorial
{
	/// <summary>
	/// A tutorial played by the PlayMakerFSM on its object. It can be enabled when every
	/// ITutorialCondition on the object allows it; Enable starts the state machine, whose actions
	/// may filter the input (FilterInput), and the graph ends it with Finish, which calls
	/// finishCallback once. Disable stops it and lifts the input filter.
	/// </summary>
	[RequireComponent(typeof(PlayMakerFSM))]
	public class TutorialController : MonoBehaviour
	{
		public string progressId;

		[Inject] public FilteredInputModule inputModule;

		public Action finishCallback;

		public bool isRunning { get; private set; }

		private PlayMakerFSM fsm
		{
			get { return GetComponent<PlayMakerFSM>(); }
		}

		public bool CanBeEnabled()
		{
			foreach (ITutorialCondition condition in GetComponents<ITutorialCondition>())
			{
				if (!condition.CanEnableTutorial())
				{
					return false;
				}
			}
			return true;
		}

		public void Enable()
		{
			isRunning = true;
			fsm.enabled = true;
		}

		public void Disable()
		{
			isRunning = false;
			fsm.enabled = false;
			ClearInputFilter();
		}

		/// <summary>
		/// Forgets who waits for the end, so that a stopped tutorial completes nobody's task.
		/// </summary>
		public void ResetTutorial()
		{
			finishCallback = null;
		}

		public void Finish()
		{
			Disable();
			Action callback = finishCallback;
			finishCallback = null;
			if (callback != null)
			{
				callback();
			}
		}

		private void ClearInputFilter()
		{
			if (inputModule == null)
			{
				return;
			}
			inputModule.clickableObject = null;
			inputModule.clickableWithoutCallbackObjects = null;
			inputModule.onTouchHandled = null;
			inputModule.onTouchUnhandled = null;
		}
	}
}
