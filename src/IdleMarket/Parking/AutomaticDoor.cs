using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class AutomaticDoor : MonoBehaviour
    {
        [SerializeField]
        private float _openDuration = 2f; // Duration in seconds to keep the door open

        [SerializeField]
        Animator _animator;

        private float _lastOpenTime;

        public bool IsOpen { get; private set; }

        public void Open()
        {
            IsOpen = true;
            _lastOpenTime = Time.time; // Reset the open timer

            _animator.SetBool("IsOpen", true);
        }

        public void Close()
        {
            IsOpen = false;

            _animator.SetBool("IsOpen", false);
        }

        private void Update()
        {
            if (!IsOpen)
                return; // If the door is closed, no need to do anything

            if (Time.time >= (_lastOpenTime + _openDuration))
                Close();
        }

        private void OnTriggerEnter(Collider other)
        {
            Open();
        }
    }
}
