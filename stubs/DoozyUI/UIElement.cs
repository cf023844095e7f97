// Stand-in for DoozyUI (UI management): UIElement, a named piece of UI that UIManager shows and hides (no animations: changes are instant).
using UnityEngine;

namespace DoozyUI
{
    /// <summary>Registers itself with UIManager on Awake, so build it active; startHidden hides it on Start unless it was shown or hidden before.</summary>
    public class UIElement : MonoBehaviour
    {
        public const string DefaultElementCategory = "Uncategorized";

        public string elementName = string.Empty;
        public string elementCategory = DefaultElementCategory;
        public bool startHidden;

        private bool _visibilitySet;

        public bool isVisible { get; private set; }

        protected virtual void Awake()
        {
            UIManager.Register(this);
            isVisible = true;
        }

        protected virtual void Start()
        {
            if (startHidden && !_visibilitySet)
                Hide(true);
        }

        protected virtual void OnDestroy()
        {
            UIManager.Unregister(this);
        }

        public void Show(bool instantAction)
        {
            _visibilitySet = true;
            isVisible = true;
            gameObject.SetActive(true);
        }

        public void Hide(bool instantAction, bool shouldDisable = true)
        {
            _visibilitySet = true;
            isVisible = false;
            if (shouldDisable)
                gameObject.SetActive(false);
        }

        /// <summary>Seconds until the show animations end (there are none here).</summary>
        public float GetInAnimationsFinishTime()
        {
            return 0f;
        }

        /// <summary>Seconds until the hide animations end (there are none here).</summary>
        public float GetOutAnimationsFinishTime()
        {
            return 0f;
        }
    }
}
