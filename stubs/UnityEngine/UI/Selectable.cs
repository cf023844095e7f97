// Stand-in for UnityEngine.UI (Unity UI): Selectable, Button and Slider as holders of what is set (a tap of the host invokes a Button's onClick).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    // Its value stays between 0 and 1.
    public class Slider : Selectable
    {
        [SerializeField] protected float m_Value;

        public virtual float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}
