/*
 * A menu that registers itself with the menu controller as its in and out animations start, and
 * that refreshes the popup background when it uses one. A background click or the native back
 * button hides it, except while the filtered input module has its filter enabled.
 */
using zaltanix.input;
using Zenject;

namespace zaltanix.ui
{
	public class PopupMenu : BasicMenu
	{
		public bool showPopupBackground = true;
		
		[Inject] private PopupBackground _popupBackground;
		[Inject] protected FilteredInputModule _filteredInputModule;

		public void OnPopupInAnimationStart()
		{
			// The popup is registered before Refresh, so PeekTopPopup returns this popup.
			_menuController.AddPopup(this);
			
			if(showPopupBackground)
			{
				_popupBackground.Refresh();
			}
		}

		public void OnPopupOutAnimationStart()
		{
			// After removal, Refresh moves the background to the next popup or hides it.
			_menuController.RemovePopup(this);

			if(showPopupBackground)
			{
				_popupBackground.Refresh();
			}
		}

		public virtual void OnPopupBackgroundClick()
		{
			if(_filteredInputModule.isFilterEnabled)
				return;

			Hide();
		}

		public override void OnNativeBackButtonClick()
		{
			OnPopupBackgroundClick();
		}
	}
}
