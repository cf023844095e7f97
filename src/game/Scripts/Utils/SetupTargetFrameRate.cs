/*
 * On Awake, sets the application's target frame rate to the Inspector value, 60 unless changed.
 */
using UnityEngine;

namespace Zaltanix.Game.Scripts.Utils
{
    public class SetupTargetFrameRate : MonoBehaviour
    {
        [SerializeField]
        private int _frameRate = 60;

        protected void Awake()
        {
            Application.targetFrameRate = _frameRate;
        }
    }
}
