/*
 * On Awake, initializes the Facebook SDK if needed and then logs an app activation, whether the
 * SDK was already initialized or finishes initializing now.
 */
using Facebook.Unity;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public class InitializeFacebook : MonoBehaviour
    {
        private void Awake()
        {
            if(!FB.IsInitialized)
            {
                FB.Init(InitCallback);
            }
            else
            {
                FB.ActivateApp();
            }
        }

        /// <summary>
        /// Runs once FB.Init completes, and activates only if initialization actually succeeded.
        /// </summary>
        private void InitCallback()
        {
            if(FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }
    }
}
