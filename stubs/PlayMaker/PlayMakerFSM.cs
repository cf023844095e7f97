// Stand-in for PlayMaker (visual state machines): PlayMakerFSM, the component that starts its Fsm on the frame after it is enabled and takes SendEvent.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField]
    private Fsm fsm = new Fsm();

    private bool _startPending;

    public Fsm Fsm
    {
        get
        {
            fsm.Owner = this;
            return fsm;
        }
    }

    public string FsmName
    {
        get { return Fsm.Name; }
        set { Fsm.Name = value; }
    }

    public FsmVariables FsmVariables
    {
        get { return Fsm.Variables; }
    }

    public void SendEvent(string eventName)
    {
        Fsm.Event(eventName);
    }

    private void OnEnable()
    {
        // (Re)starts on the next Update, so that whoever enabled it can set it up first.
        _startPending = true;
    }

    private void Update()
    {
        if (_startPending)
        {
            _startPending = false;
            Fsm.Start();
        }
    }

    private void OnDisable()
    {
        _startPending = false;
        Fsm.Stop();
    }
}
