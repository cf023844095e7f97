/*
 * Main menu whose video ad button asks VideoAdSystem to show a video with the MAIN_MENU argument;
 * the system is resolved from the scene container on the first Initialize, and the sales handler
 * is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using Zenject;
using zaltanix.video;
using zaltanix.corebase;
using zaltanix.ui;

namespace zaltanix.game.ui
{
    public class MainMenu : BasicMenu
    {
        DiContainer _container;
        VideoAdSystem _videoAdSystem;

        public void Initialize()
        {
            if (_container == null)
            {
                _container = GameObject.FindObjectOfType<SceneContext>().Container;
                _videoAdSystem = _container.Resolve<VideoAdSystem>();
            }
        }

        public void OnVideoAdsButtonClick()
        {
            _videoAdSystem.ShowVideo("MAIN_MENU");
        }

        public void OnSalesButtonClicked()
        { }
    }
}
