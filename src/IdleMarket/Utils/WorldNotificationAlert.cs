/*
 * Drives an alert marker through an Animator bool. Initialize jumps the Hide state to its end, at
 * normalized time 1, and clears IsVisible. The alert therefore starts hidden with no visible hide
 * animation, and Show and Hide only toggle that bool afterwards.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public class WorldNotificationAlert : MonoBehaviour
    {
        [SerializeField] private Animator _animator;

        public void Initialize()
        {
            _animator.Play("Hide", 0, 1.0f);
            Hide();
        }

        public void Show()
        {
            _animator.SetBool("IsVisible", true);
        }

        public void Hide()
        {
            _animator.SetBool("IsVisible", false);
        }
    }
}
