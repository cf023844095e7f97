// Stand-in for UnityEngine.UI (Unity UI): Selectable, Button and Slider as holders of what is set (a tap of the host invokes a Button's onClick).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable { get { return _interactable; } set { _interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
    }

    // Its value stays between 0 and 1.
    public class Slider : Selectable
    {
        [SerializeField] protected float _value;

        public virtual float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
    }
}
