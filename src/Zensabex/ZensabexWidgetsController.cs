/*
 * Manages the list of ad widgets as a group. Initialize sets up and hides every widget.
 * EnableZensabex asks ZensabexSystem to assign campaigns, and each widget is shown when its
 * content is set. DisableZensabex clears the system and hides all widgets.
 */
namespace Zaltanix.Zensabex
{
    using System.Collections.Generic;
    using zaltanix.ui;
    using Zaltanix.IdleMarket.Model;
    using Zenject;
    using UnityEngine;

    public class ZensabexWidgetsController : UnityEngine.MonoBehaviour
    {
        [Inject]
        private ZensabexSystem _zensabexSystem;

        [Inject]
        private MenuProvider _menuProvider;

        [Inject]
        private MarketGameStaticModel _staticModel;

        public List<ZensabexWidget> widgets;

        public void Initialize()
        {
            Debug.Log("#ZensaBex# Initializing widgets.");
            for (int i = 0; i < widgets.Count; i++)
            {
                widgets[i].Initialize();
                widgets[i].Hide();
            }
            Debug.Log("#ZensaBex# Done.");
        }

        /// <summary>
        /// EnableSystem checks the same flag again; if the system is already initialized it returns
        /// at once, and only the resume loop below runs.
        /// </summary>
        public void EnableZensabex()
        {
            if (!(_staticModel.GetConfiguration() as MarketConfigurationStaticModel).isZensaBexEnabled)
                return;

            _zensabexSystem.EnableSystem(widgets, OnImageUploadedCallback);

            // IsShowingVideo survives Hide and Dispose, so this restarts videos on widgets that
            // were playing one before.
            foreach (var widget in widgets)
            {
                if (widget.IsShowingVideo)
                    widget.ResumeVideo();
            }
        }

        public void DisableZensabex()
        {
            // Dispose leaves the widgets' video handlers attached, so a later EnableZensabex can
            // reuse them without calling Initialize again.
            _zensabexSystem.DisableSystem();

            foreach (var widget in widgets)
            {
                widget.Hide();
                widget.Dispose();
            }
        }

        /// <summary>
        /// The index comes from ZensabexData and matches the widget's position in this list;
        /// out-of-range values are ignored.
        /// </summary>
        private void OnImageUploadedCallback(int widgetIndex)
        {
            if (widgetIndex >= 0 && widgetIndex < widgets.Count)
            {
                Debug.Log("#ZensaBex# Image for widget " + widgetIndex + " downloaded.");
                widgets[widgetIndex].Show();
            }
        }
    }
}
