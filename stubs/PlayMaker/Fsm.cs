// Stand-in for PlayMaker (visual state machines): Fsm, which runs the actions of its active state and moves between states on events.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class Fsm
    {
        /// <summary>The event a state sends once all of its actions have called Finish().</summary>
        public const string FinishedEvent = "FINISHED";

        private const int MaxTransitionsPerCall = 1000;
        private int _transitionDepth;

        public Fsm()
        {
            Name = "FSM";
            States = new FsmState[0];
            Variables = new FsmVariables();
        }

        public string Name { get; set; }

        /// <summary>The states; the FSM starts in the first.</summary>
        public FsmState[] States { get; set; }

        public FsmVariables Variables { get; set; }

        public FsmState ActiveState { get; private set; }

        public bool Started { get; private set; }

        public MonoBehaviour Owner { get; internal set; }

        public GameObject GameObject
        {
            get { return Owner != null ? Owner.gameObject : null; }
        }

        public FsmState GetState(string stateName)
        {
            foreach (FsmState state in States)
            {
                if (state != null && state.Name == stateName)
                    return state;
            }
            return null;
        }

        /// <summary>Enters the start state.</summary>
        public void Start()
        {
            Stop();
            Started = true;
            foreach (FsmState state in States)
            {
                foreach (FsmStateAction action in state.Actions)
                {
                    action.Fsm = this;
                    action.State = state;
                }
            }

            // PlayMaker picks its start state by name; this stub always starts in States[0].
            if (States.Length > 0)
                EnterState(States[0]);
        }

        /// <summary>Leaves the active state and stops.</summary>
        public void Stop()
        {
            ActiveState = null;
            Started = false;
        }

        /// <summary>Sends an event: the active state's transition for it changes state.</summary>
        public void Event(string eventName)
        {
            if (!Started || string.IsNullOrEmpty(eventName))
                return;

            // Only the active state's own transitions are searched; PlayMaker's global
            // transitions, which fire from any state, have no counterpart here.
            FsmTransition transition = FindTransition(ActiveState != null ? ActiveState.Transitions : null, eventName);
            if (transition == null)
                return;

            FsmState target = GetState(transition.ToState);
            if (target == null)
            {
                Debug.LogWarning("PlayMaker: " + Name + " has no state " + transition.ToState + " for event " + eventName);
                return;
            }

            if (_transitionDepth >= MaxTransitionsPerCall)
            {
                Debug.LogError("PlayMaker: " + Name + " loops between states without waiting (event " + eventName + ")");
                return;
            }

            _transitionDepth++;
            try
            {
                EnterState(target);
            }
            finally
            {
                _transitionDepth--;
            }
        }

        internal void OnActionFinished(FsmStateAction action)
        {
            if (_entering == null && action.State == ActiveState)
                SendFinishedIfDone(ActiveState);
        }

        private FsmState _entering;

        /// <summary>
        /// Unlike PlayMaker, the state being left gets no OnExit call on its actions, and neither
        /// does Stop; only Activate and OnEnter run, on the entered state.
        /// </summary>
        private void EnterState(FsmState state)
        {
            ActiveState = state;
            foreach (FsmStateAction action in state.Actions)
            {
                action.Fsm = this;
                action.State = state;
                action.Activate();
            }

            FsmState outerEntering = _entering;
            _entering = state;
            try
            {
                foreach (FsmStateAction action in state.Actions)
                {
                    if (ActiveState != state)
                        return;
                    action.OnEnter();
                }
            }
            finally
            {
                _entering = outerEntering;
            }

            if (ActiveState == state)
                SendFinishedIfDone(state);
        }

        private void SendFinishedIfDone(FsmState state)
        {
            foreach (FsmStateAction action in state.Actions)
            {
                if (!action.Finished)
                    return;
            }
            Event(FinishedEvent);
        }

        private static FsmTransition FindTransition(FsmTransition[] transitions, string eventName)
        {
            if (transitions == null)
                return null;
            foreach (FsmTransition transition in transitions)
            {
                if (transition != null && transition.EventName == eventName)
                    return transition;
            }
            return null;
        }
    }
}
