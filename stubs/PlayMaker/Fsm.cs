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

        public FsmState[] States { get; set; }

        /// <summary>Name of the state entered when the FSM starts (the first state when empty).</summary>
        public string StartState { get; set; }

        public FsmVariables Variables { get; set; }

        public FsmState ActiveState { get; private set; }

        public string ActiveStateName
        {
            get { return ActiveState != null ? ActiveState.Name : string.Empty; }
        }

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

        /// <summary>Resets the actions and enters the start state.</summary>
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
                    action.Reset();
                }
            }

            FsmState start = string.IsNullOrEmpty(StartState) ? (States.Length > 0 ? States[0] : null) : GetState(StartState);
            if (start != null)
                EnterState(start);
        }

        /// <summary>Leaves the active state (its actions get OnExit) and stops.</summary>
        public void Stop()
        {
            if (ActiveState != null)
                ExitState();
            Started = false;
        }

        /// <summary>Sends an event: the active state's transition for it changes state.</summary>
        public void Event(string eventName)
        {
            if (!Started || string.IsNullOrEmpty(eventName))
                return;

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
                if (ActiveState != null)
                    ExitState();
                EnterState(target);
            }
            finally
            {
                _transitionDepth--;
            }
        }

        /// <summary>Called every frame by the owner: updates the actions that have not finished.</summary>
        public void Update()
        {
            FsmState state = ActiveState;
            if (!Started || state == null)
                return;

            foreach (FsmStateAction action in state.Actions)
            {
                if (ActiveState != state)
                    return;
                if (!action.Finished)
                    action.OnUpdate();
            }
        }

        internal void OnActionFinished(FsmStateAction action)
        {
            if (_entering == null && action.State == ActiveState)
                SendFinishedIfDone(ActiveState);
        }

        private FsmState _entering;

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

        private void ExitState()
        {
            FsmState state = ActiveState;
            ActiveState = null;
            foreach (FsmStateAction action in state.Actions)
                action.OnExit();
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
