/*
 * Runs the map window and keeps its last view position in the options: the view starts at the
 * stored last map position, and when it is destroyed its last valid coordinates are written back.
 * The teleport button closes the window with a Positive result and the chosen chunk. Escape closes
 * it as Negative with no position. The home button steps back and raises HomeButtonClick.
 */
using System;
using Planet.Enums.View;
using Planet.Service.Options;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Game.Windows.MapViewWindow;
using UnityEngine;

namespace Planet.Controller.Game.Windows.MapWindow
{
    public class MapWindowController : InteractableBaseViewController, IMapWindowController
    {
        private readonly IOptionsService _optionsService;

        private readonly IMapWindowView _view;
        /// <summary>
        /// Backing store for Closed; the add accessor clears it before adding, so it holds only the
        /// latest subscription.
        /// </summary>
        private Action<WindowButtonType, Vector2i?> _closed;

        public MapWindowController(IMapWindowView mapWindowView, IViewStack viewStack, IOptionsService optionsService) : base(mapWindowView, viewStack)
        {
            _view = mapWindowView;
            _optionsService = optionsService;

            _view.TeleportButtonClick += coords => 
                {
                    OnClosed(WindowButtonType.Positive, coords);
                };
            _view.HomeButtonClick += ViewOnHomeButtonClick;
            _view.Destroyed += ViewOnDestroyed;

            _view.Initialize(_optionsService.Options.LastMapPosition);
        }

        public event System.Action HomeButtonClick;

        public override IView View
        {
            get
            {
                return _view;
            }
        }

        public event Action<WindowButtonType, Vector2i?> Closed
        {
            add
            {
                // Clearing first means each new subscription replaces the earlier one; removing a
                // handler that is not the current one leaves the store unchanged.
                _closed = null;
                _closed += value;
            }
            remove
            {
                _closed -= value;
            }
        }

        private void ViewOnHomeButtonClick()
        {
            // Back runs before any listener hears the click.
            Back();
            if (HomeButtonClick != null)
                HomeButtonClick();
        }

        public void Show(Vector2i position, string teleportButtonText)
        {
            ShowView();
            // ShowView runs first, so the stack handling is done before the view is positioned and
            // labelled.
            _view.Show(position, teleportButtonText);
        }

        /// <summary>
        /// Called without arguments, as on escape, this reports Negative and a null position.
        /// </summary>
        private void OnClosed(WindowButtonType buttonType = WindowButtonType.Negative, Vector2i? position = null)
        {            
            Back();
            
            if (_closed != null)
                _closed(buttonType, position);
        }

        protected override void OnEscapePressed()
        {
            OnClosed();
        }

        private void ViewOnDestroyed()
        {
            _optionsService.SetLastMapPosition(_view.LastCorrectCoordinates);
        }
    }
}
