/*
 * Lets callers start and stop particle systems by their slot in an inspector-assigned array, and
 * deactivate the object the component sits on.
 */
using UnityEngine;


namespace Zaltanix.IdleMarket.Utils
{
    public class AnimatorHelper : MonoBehaviour
    {
        [SerializeField] ParticleSystem[] _particles;

        public void PlayParticle(int index)
        {
            // Out-of-range indexes return silently instead of throwing: with three particles, -1
            // or 3 does nothing.
            if (index < 0)
            {
                return;
            }

            if (index > _particles.Length - 1)
            {
                return;
            }

            // Passing true also plays every child particle system of the chosen one.
            _particles[index].Play(true);
        }

        public void StopParticle(int index)
        {
            if (index < 0)
            {
                return;
            }

            if (index > _particles.Length - 1)
            {
                return;
            }

            _particles[index].Stop(true);
        }

        public void HideGameObject()
        {
            gameObject.SetActive(false);
        }

        public void PlaySound(string soundName)
        {
        }
    }
}
