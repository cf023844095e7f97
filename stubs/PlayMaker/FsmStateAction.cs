// Stand-in for PlayMaker (visual state machines): FsmStateAction, the base of the actions a state runs.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }

        public FsmState State { get; internal set; }

        /// <summary>The GameObject that owns the FSM.</summary>
        public GameObject Owner
        {
            get { return Fsm != null ? Fsm.GameObject : null; }
        }

        public bool Finished { get; private set; }

        /// <summary>Sets the default field values (an editor-time call: at run time the configured values stay).</summary>
        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        /// <summary>Marks the action done; when every action of the state is done, the state sends FINISHED.</summary>
        public void Finish()
        {
            Finished = true;
            if (Fsm != null)
                Fsm.OnActionFinished(this);
        }

        internal void Activate()
        {
            Finished = false;
        }
    }
}
