using DoozyUI;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
	/// <summary>
	/// A menu of the framework's menu stack: a DoozyUI UIElement on a Canvas that MenuController
	/// shows as the main menu or as a popup. The menu with the focus takes the input; a menu that
	/// loses it to a popup on top stops taking it (its CanvasGroup, when it has one, turns not
	/// interactable) until the popup closes. Its model is kept so that MenuController can bring it
	/// back as it was (last main menu stack).
	/// </summary>
	[RequireComponent(typeof(UIElement))]
	public class BasicMenu : MonoBehaviour
	{
		[Inject] protected MenuController _menuController;

		private UIElement _uiElement;
		private Canvas _canvas;
		private object _model;

		public UIElement uiElement
		{
			get
			{
				if (_uiElement == null)
				{
					_uiElement = GetComponent<UIElement>();
				}
				return _uiElement;
			}
		}

		public Canvas canvas
		{
			get
			{
				if (_canvas == null)
				{
					_canvas = GetComponentInParent<Canvas>();
				}
				return _canvas;
			}
		}

		public bool isVisible
		{
			get { return uiElement.isVisible; }
		}

		/// <summary>
		/// Called by MenuController before the menu is shown as the main menu.
		/// </summary>
		public virtual void Initialize()
		{
		}

		public virtual object GetModel()
		{
			return _model;
		}

		public virtual void SetModel(object model)
		{
			_model = model;
		}

		public virtual void Show()
		{
			uiElement.Show(false);
			GetFocus();
		}

		public virtual void ShowNow()
		{
			uiElement.Show(true);
			GetFocus();
		}

		public virtual void Hide()
		{
			uiElement.Hide(false);
		}

		public virtual void HideNow()
		{
			uiElement.Hide(true);
		}

		public virtual void GetFocus()
		{
			SetFocus(true);
		}

		public virtual void LoseFocus()
		{
			SetFocus(false);
		}

		/// <summary>
		/// The device's back button on the menu with the focus: a main menu goes back to the last one.
		/// </summary>
		public virtual void OnNativeBackButtonClick()
		{
			_menuController.GoToLastMainMenu();
		}

		private void SetFocus(bool focus)
		{
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup != null)
			{
				canvasGroup.interactable = focus;
			}
		}
	}
}
