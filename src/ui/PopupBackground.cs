/*
 * A full-screen background placed just behind the topmost popup that asks for one. A click on it
 * forwards to that popup's handler. Popups call Refresh when they open or close, so the background
 * follows the current top popup or hides when none wants it.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
	public class PopupBackground : BasicMenu
	{
		public delegate void OnBackgroundClick();

		private Coroutine _waitAndSetCallbackCoroutine;
		private PopupBackground.OnBackgroundClick _backgroundClick;
		
		/// <summary>
		/// Clears the handler so that clicks during the fade-out do nothing.
		/// </summary>
		public void OnPopupBackgroundOutAnimationStart()
		{
			_backgroundClick = null;
		}
		
		public void Refresh()
		{
			var topMenu = _menuController.PeekTopPopup();

			if(topMenu != null && topMenu.showPopupBackground)
			{
				Show();
				// One below the popup's sorting order, so the background draws just behind it.
				SetSortingOrder(topMenu.canvas.sortingOrder - 1);
				SetCallback(topMenu.OnPopupBackgroundClick);
			}
			else
			{
				Hide();
			}
		}

		private void SetSortingOrder(int sortingOrder)
		{
			canvas.sortingOrder = sortingOrder;
		}

		/// <summary>
		/// Cancels any pending assignment and clears the handler at once. The new handler takes
		/// effect only from the next frame, so clicks in between do nothing. If the object is
		/// inactive at this point, no handler is set.
		/// </summary>
		private void SetCallback(OnBackgroundClick callback)
		{
			if(_waitAndSetCallbackCoroutine != null)
			{
				StopCoroutine(_waitAndSetCallbackCoroutine);
				_waitAndSetCallbackCoroutine = null;
			}

			_backgroundClick = null;
			
			if(gameObject.activeInHierarchy)
			{
				_waitAndSetCallbackCoroutine = StartCoroutine(WaitAndSetCallback(callback));
			}
		}

		private IEnumerator WaitAndSetCallback(OnBackgroundClick callback)
		{
			yield return null;
			
			_backgroundClick = callback;
		}
		
		public void OnButtonClick()
		{
			if(_backgroundClick != null)
			{
				_backgroundClick();
			}
		}
	}
}
