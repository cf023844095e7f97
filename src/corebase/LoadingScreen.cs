using zaltanix.kernel;
using UnityEngine;
using Zenject;

namespace zaltanix.corebase {
    // a screen the Kernel shows while it changes scenes; the Kernel finds the default one through the
    // DoozyUI element named KernelSettings.defaultLoadingScreenName
    public class LoadingScreen : MonoBehaviour {
        [Inject]
        protected Kernel _kernel;

        private float _progress;

        // loading progress from 0 to 1
        public float progress {
            get {
                return _progress;
            }
        }

        public void SetProgress(float newProgress) {
            _progress = newProgress;
            RefreshProgressUI();
        }

        // the screen starts to appear: a new load starts from zero
        public virtual void OnInAnimationStart() {
            _progress = 0;
        }

        protected virtual void RefreshProgressUI() {
        }
    }
}
