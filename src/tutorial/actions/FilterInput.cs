/*
 * A PlayMaker state action that sets the tutorial's filtered input module from FSM variables. It
 * sets the one object whose touch counts as handled and the names that accept input silently. It
 * also maps handled and unhandled touches to FSM events. It finishes on entry, so the filter stays
 * in force after the action ends.
 */
using zaltanix.input;
using HutongGames.PlayMaker;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Filters the input module events")]
	
	public class FilterInput : FsmStateAction
	{
		[Tooltip("GameObject name that can receive input and triggers the OnTouchHandled event (if \"\" all GameObjects can receive input)")]
		public FsmString clickableObject;

		[Tooltip("GameObject names  that can receive input but don't trigger events")]
		public FsmString[] clickableWithoutCallbackObjects;

		public override void Reset ()
		{
			clickableObject = "fdsagdfhgfdhdgasd";
			clickableWithoutCallbackObjects = null;
		}

		public override void OnEnter()
		{
			// The TutorialController must sit on the same GameObject as the FSM that owns this
			// action.
			FilteredInputModule inputModule = Owner.GetComponent<TutorialController>().inputModule;

			inputModule.clickableObject = clickableObject.Value;

			// The FsmString values are copied into a plain string array, because the input module
			// takes plain strings.
			var clickablesWithoutCallback = new string[clickableWithoutCallbackObjects.Length];

			for(var i = 0; i < clickableWithoutCallbackObjects.Length; i++)
			{
				clickablesWithoutCallback[i] = clickableWithoutCallbackObjects[i].Value;
			}

			inputModule.clickableWithoutCallbackObjects = clickablesWithoutCallback;

			// These callbacks replace the ones set on any earlier entry, so touches drive
			// whichever FSM ran this action last.
			inputModule.onTouchUnhandled = () => Fsm.Event("OnTouchUnhandled");
			inputModule.onTouchHandled = () => Fsm.Event("OnTouchHandled");

			Finish();
		}
	}
}
