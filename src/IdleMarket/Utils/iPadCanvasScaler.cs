/*
 * Once a main camera exists, sets a CanvasScaler's width-or-height match: 0 (match width) for tall
 * screens and 1 (match height) for wider ones. A few exact pixel resolutions are checked first,
 * then the camera aspect (width over height) is compared with 0.74.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.Utils
{
    public class iPadCanvasScaler : MonoBehaviour
    {
        public CanvasScaler canvasScaler;

        public static float matchWidthOrHeight = 0.0f;

        /// <summary>
        /// Set only when the coroutine finishes. Disabling the object before a camera appears stops
        /// the coroutine, and the next OnEnable starts it again.
        /// </summary>
        private bool _isSetup = false;

        /// <summary>
        /// For a full-screen camera, 1125 by 2436 gives about 0.46 and counts as mobile, while 1536
        /// by 2048 gives 0.75 and counts as tablet.
        /// </summary>
        bool IsMobileAspectRatio => (Camera.main.aspect < 0.74f);

        bool IsiPhoneX
        {
            get
            {
                return (Screen.width == 1125 && Screen.height == 2436);
            }
        }

        bool IsGalaxy9
        {
            get
            {
                return (Screen.width == 1440 && Screen.height == 2960);
            }
        }

        bool IsTabletAspectRatio => (Camera.main.aspect >= 0.74f);

        bool IsiPadPro12
        {
            get
            {
                return (Screen.width == 2048 && Screen.height == 2732);
            }
        }

        bool IsiPadPro11
        {
            get
            {
                return (Screen.width == 1668 && Screen.height == 2388);
            }
        }

        bool IsiPadAir2
        {
            get
            {
                return (Screen.width == 1536 && Screen.height == 2048);
            }
        }

        private void OnEnable()
        {
            if (!this._isSetup)
            {
                StartCoroutine(this.WaitAndSetup());
            }
        }

        IEnumerator WaitAndSetup()
        {
            while(Camera.main == null)
            {
                yield return null;
            }

            // Exact resolutions take priority over the aspect test, and because the two aspect
            // tests are complementary, every finite aspect ends in one adjustment.
            if(IsiPhoneX || IsGalaxy9)
            {
                AdjustForMobile();
            }
            else if(IsiPadPro12 || IsiPadPro11 || IsiPadAir2)
            {
                AdjustForTablet();
            }
            else if(IsMobileAspectRatio)
            {
                AdjustForMobile();
            }
            else if(IsTabletAspectRatio)
            {
                AdjustForTablet();
            }

            this._isSetup = true;
        }

        private void AdjustForMobile()
        {
            canvasScaler.matchWidthOrHeight = 0.0f;
        }

        private void AdjustForTablet()
        {
            canvasScaler.matchWidthOrHeight = 1.0f;
        }
    }
}
