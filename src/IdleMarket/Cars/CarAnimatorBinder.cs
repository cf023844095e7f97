/*
 * Relays Unity events on the car object to assignable callbacks: FinishParkIn and FinishParkOut
 * raise the park callbacks, and mouse presses raise OnClicked; unset callbacks are ignored.
 */
using System;
using UnityEngine;

namespace Zaltanix.IdleMarket.Cars
{
    public class CarAnimatorBinder : MonoBehaviour
    {
        public Animator Animator;

        public Action OnParkInFinished;
        public Action OnParkOutFinished;
        public Action OnClicked;

        public void FinishParkIn()
        {
            OnParkInFinished?.Invoke();
        }

        public void FinishParkOut()
        {
            OnParkOutFinished?.Invoke();
        }

        void OnMouseDown()
        {
            OnClicked?.Invoke();
        }
    }
}
