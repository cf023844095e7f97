// Stand-in for PlayMaker (visual state machines): FsmState (a named state with its actions and event transitions).
namespace HutongGames.PlayMaker
{
    /// <summary>On an event named EventName, the FSM moves to the state named ToState.</summary>
    public class FsmTransition
    {
        public FsmTransition(string eventName, string toState)
        {
            EventName = eventName;
            ToState = toState;
        }

        public string EventName { get; set; }

        public string ToState { get; set; }
    }

    public class FsmState
    {
        public FsmState()
        {
            Actions = new FsmStateAction[0];
            Transitions = new FsmTransition[0];
        }

        public FsmState(string name) : this()
        {
            Name = name;
        }

        public string Name { get; set; }

        public FsmStateAction[] Actions { get; set; }

        public FsmTransition[] Transitions { get; set; }
    }
}
