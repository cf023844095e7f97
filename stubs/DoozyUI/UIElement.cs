// Stand-in for DoozyUI (UI management): UIElement, a named piece of UI that UIManager shows and hides (no animations: changes are instant).
using UnityEngine;

namespace DoozyUI
{
    /// <summary>Registers itself with UIManager on Awake, so build it active.</summary>
    public class UIElement : MonoBehaviour
    {
        public string elementName = string.Empty;

        public bool isVisible { get; private set; }

        protected virtual void Awake()
        {
            UIManager.Register(this);
            isVisible = true;
        }

        protected virtual void OnDestroy()
        {
            UIManager.Unregister(this);
        }

        public void Show(bool instantAction)
        {
            isVisible = true;
            gameObject.SetActive(true);
        }

        public void Hide(bool instantAction, bool shouldDisable = true)
        {
            isVisible = false;
            if (shouldDisable)
                gameObject.SetActive(false);
        }

        /// <summary>Seconds until the hide animations end (there are none here).</summary>
        public float GetOutAnimationsFinishTime()
        {
            return 0f;
        }
    }
}
