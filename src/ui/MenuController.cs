/*
 * Switches the single visible main menu, keeps a stack of popups and tracks which element has
 * focus. ShowMainMenu and ShowMainMenuNow check the request through CommonShowMainMenu, which may
 * push the outgoing menu and its model onto a history stack. They then run the TransitionToMenu
 * coroutine, which hides the old menu, waits for its out animations and shows the new one, with
 * _changingMenus blocking overlapping transitions. Popups live in a priority queue ordered by
 * canvas sorting order, and adding or removing one moves focus between the top popup and the main
 * menu. The Close methods empty the queue and the history and reset currentMenu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Kernel.Collections;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class MenuController : MonoBehaviour
    {
        /// <summary>
        /// Only the starting capacity of the history stack; the Stack grows past it as needed.
        /// </summary>
        private const int INITIAL_LAST_MENU_STACK_SIZE = 5;

        /// <summary>
        /// Injected by Zenject; only isLastMainMenuStackEnabled is read here.
        /// </summary>
        [Inject] private UISettings _uiSettings;

        public BasicMenu currentMenu { get; private set; }
        /// <summary>
        /// Set on every show request, even one that is then rejected or redirected to the
        /// transition callback.
        /// </summary>
        public BasicMenu lastTargetMenu { get; private set; }

        /// <summary>
        /// Raised when a transition starts and after popup changes; OnInject and the Close methods
        /// assign null, which drops every subscriber.
        /// </summary>
        public Action focusChangedEvent;
        
        public delegate void OnTransitionToMenu();

        private PriorityQueue<PopupMenu> _popupMenuQueue;
        private Stack<LastMainMenuModel> _lastMainMenuStack;
        /// <summary>
        /// When set, every show request that passes the first checks runs this instead of
        /// transitioning.
        /// </summary>
        private OnTransitionToMenu _transitionToMenuCallback;
        /// <summary>
        /// True from the start of TransitionToMenu until the new menu is shown; CommonShowMainMenu
        /// rejects requests while it is set.
        /// </summary>
        private bool _changingMenus;

        public void SetTransitionToMenuCallback(OnTransitionToMenu transitionToMenuCallback)
        {
            _transitionToMenuCallback = transitionToMenuCallback;
        }
        
        [Inject]
        private void OnInject ()
        {
            // Popups are ordered by PopupQueueCompare; 10 is the starting capacity.
            _popupMenuQueue = new PriorityQueue<PopupMenu>(PopupQueueCompare, 10);
            _lastMainMenuStack = new Stack<LastMainMenuModel>(INITIAL_LAST_MENU_STACK_SIZE);
            
            currentMenu = null;
            focusChangedEvent = null;
        }

        public void CloseAll()
        {
            // Null exempts no popup, so every queued popup is hidden.
            DoCloseAllPopups(null);

            if (currentMenu != null)
                currentMenu.Hide();

            CommonCloseAll();
        }

        public void CloseAllNow()
        {
            DoCloseAllPopupsNow(null);

            if (currentMenu != null)
                currentMenu.HideNow();

            CommonCloseAll();
        }

        private void CommonCloseAll()
        {
            _lastMainMenuStack.Clear();
            currentMenu = null;
            focusChangedEvent = null;
        }

        public void ShowMainMenu(BasicMenu menu, bool shouldAddToStack = true)
        {
            // The hide delegate below is bound after this call, so it targets currentMenu as
            // CommonShowMainMenu left it, not the menu TransitionToMenu assigns later.
            if (!CommonShowMainMenu(menu, shouldAddToStack))
            {
                return;
            }
            
            StartCoroutine(TransitionToMenu(menu, currentMenu.Hide, menu.Show));
        }

        public void ShowMainMenuNow(BasicMenu menu, bool shouldAddToStack = true)
        {
            if (!CommonShowMainMenu(menu, shouldAddToStack))
            {
                return;
            }

            StartCoroutine(TransitionToMenu(menu, currentMenu.HideNow, menu.ShowNow));
        }

        private bool CommonShowMainMenu(BasicMenu menu, bool shouldAddToStack)
        {
            lastTargetMenu = menu;
            
            // Null targets, the menu already shown and requests made during a running transition
            // are ignored.
            if (_changingMenus || menu == currentMenu || menu == null)
            {
                return false;
            }

            // The callback replaces the transition: the request returns false and nothing is shown
            // or stacked.
            if (_transitionToMenuCallback != null)
            {
                _transitionToMenuCallback();
                return false;
            }
            
            // With nothing shown, the target becomes current at once, so the transition's hide
            // step acts on the target itself before showing it.
            if (currentMenu == null)
            {
                currentMenu = menu;
            }
            else if (shouldAddToStack && _uiSettings.isLastMainMenuStackEnabled)
            {
                // The menu being left is stored with the model it holds now, so GoToLastMainMenu
                // can restore that state later.
                var lastMainMenu = new LastMainMenuModel();
                lastMainMenu.menu = currentMenu;
                lastMainMenu.model = lastMainMenu.menu.GetModel();
                _lastMainMenuStack.Push(lastMainMenu);
            }

            return true;
        }

        private IEnumerator TransitionToMenu(BasicMenu menu, OnTransitionToMenu hideCallback, OnTransitionToMenu showCallback)
        {
            _changingMenus = true;
            // Initialize runs on the target before the old menu starts hiding.
            menu.Initialize();
            hideCallback();

            if (focusChangedEvent != null)
            {
                focusChangedEvent();
            }
            
            // Waits for the outgoing menu's out animations, never less than 0.1 s: a finish time
            // of 0.35 waits 0.35 s, a finish time of 0 waits 0.1 s.
            var timeToWait = Mathf.Max(currentMenu.uiElement.GetOutAnimationsFinishTime(), 0.1f);
            yield return new WaitForSeconds(timeToWait);

            // currentMenu changes only after the wait, so during it currentMenu still names the
            // menu being hidden.
            currentMenu = menu;
            showCallback();
            _changingMenus = false;
        }

        public void AddPopup(PopupMenu menu)
        {
            // The element that held focus before the add: the top popup if any, else the main
            // menu.
            BasicMenu beforeTopElement = null;
            if (_popupMenuQueue.length > 0)
            {
                beforeTopElement = _popupMenuQueue.Peek();
            }
            else if (currentMenu != null)
            {
                beforeTopElement = currentMenu;
            }

            _popupMenuQueue.Enqueue(menu);
            // Focus is taken away only if the new popup lands on top; one sorted below the current
            // top leaves focus unchanged.
            if (_popupMenuQueue.Peek() == menu && beforeTopElement != null)
            {
                beforeTopElement.LoseFocus();
            }

            if (focusChangedEvent != null)
            {
                focusChangedEvent();
            }
        }
        
        public void RemovePopup(PopupMenu menu)
        {
            if (_popupMenuQueue.length == 0)
                return;

            // Pops from the top while the top is the given popup or not visible, so hidden popups
            // above it are discarded too; a menu lying below the first visible popup stays queued.
            while (_popupMenuQueue.length > 0 && 
                   (_popupMenuQueue.Peek() == menu || !_popupMenuQueue.Peek().isVisible))
            {
                _popupMenuQueue.Dequeue();                
            }
                        
            // Focus goes to the new top popup, or back to the main menu once the queue is empty.
            if (_popupMenuQueue.length > 0)
            {
                _popupMenuQueue.Peek().GetFocus();
            }
            else if (currentMenu != null)
            {
                currentMenu.GetFocus();
            }
            
            if (focusChangedEvent != null)
            {
                focusChangedEvent();
            }
        }

        public PopupMenu PeekTopPopup()
        {
            if (_popupMenuQueue.length == 0)
                return null;

            return _popupMenuQueue.Peek();
        }

        public LastMainMenuModel PeekLastMainMenu()
        {
            if (_lastMainMenuStack.Count == 0)
                return null;

            return _lastMainMenuStack.Peek();
        }

        public void GoToLastMainMenu()
        {
            if (_lastMainMenuStack.Count == 0)
                return;

            // Popped before showing, and shown with shouldAddToStack false so the return trip is
            // not pushed again.
            LastMainMenuModel lastMainMenu = _lastMainMenuStack.Pop();
            BasicMenu menu = lastMainMenu.menu;
            menu.SetModel(lastMainMenu.model);
            ShowMainMenu(menu, false);
        }

        public void CloseAllPopups(PopupMenu popupNotToClose = null)
        {
            DoCloseAllPopups(popupNotToClose);

            if (focusChangedEvent != null)
            {
                focusChangedEvent();
            }
        }

        public void CloseAllPopupsNow(PopupMenu popupNotToClose = null)
        {
            DoCloseAllPopupsNow(popupNotToClose);
            
            if (focusChangedEvent != null)
            {
                focusChangedEvent();
            }
        }

        private void DoCloseAllPopups(PopupMenu popupNotToClose)
        {
            while (_popupMenuQueue.length > 0)
            {
                PopupMenu popup = _popupMenuQueue.Dequeue();
                // The exempt popup is still dequeued; it just isn't hidden.
                if (popup != null && popup != popupNotToClose)
                {
                    popup.Hide();
                }
            }
        }

        private void DoCloseAllPopupsNow(PopupMenu popupNotToClose)
        {
            while (_popupMenuQueue.length > 0)
            {
                PopupMenu popup = _popupMenuQueue.Dequeue();
                if (popup != null && popup != popupNotToClose)
                {
                    popup.HideNow();
                }
            }
        }

        private int PopupQueueCompare(PopupMenu popup1, PopupMenu popup2)
        {
            // Positive when popup2 has the higher sorting order: orders 10 and 30 give 30 - 10 =
            // 20. Which end is peeked first is decided by PriorityQueue.
            return popup2.canvas.sortingOrder - popup1.canvas.sortingOrder;
        }
    }
}
