/*
 * Links the position HUD bar to the rest of the game. Callers push the direction, chunk,
 * time-to-live and optional local and world coordinates into the view, read its height and set its
 * offset. Clicks on the bar and on the teleport button are logged as analytics events, then raised
 * again as PositionBarClick and TeleportButtonClick.
 */
using System;
using System.Collections.Generic;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Game.HUD.Position;
using UnityEngine;

namespace Planet.Controller.Game.HUD.PositionInfo
{
    public class PositionInfoController : BaseHUDController, IPositionInfoController
    {
        private readonly IPositionInfoView _view;

        public PositionInfoController(
            IViewStack viewStack, 
            IPositionInfoView view)
            : base(viewStack, view)
        {
            _view = view;
            _view.PositionBarClicked += OnPositionBarClick;
            _view.TeleportButtonClicked += OnTeleportButtonClick;
        }

        public event System.Action PositionBarClick;
        public event System.Action TeleportButtonClick;

        public int BarHeight
        {
            get 
            {
                // Read from the view on each access; the controller caches no height of its own.
                return _view.Height;
            }
        }

        public void SetOffset(int pixels)
        {
            _view.SetOffset(pixels);
        }

        public override IView View
        {
            get 
            {
                return _view;
            }
        }

        /// <summary>
        /// Both Vector3i? arguments default to null, so a caller that knows only the chunk can omit
        /// them; they reach the view unchanged.
        /// </summary>
        public void UpdatePositionInfo(
            string direction,
            Vector2i chunkPosition,
            TimeSpan ttl,
            Vector3i? localPosition = null,
            Vector3i? worldPosition = null)
        {
            _view.UpdatePositionInfo(direction, chunkPosition, ttl, localPosition, worldPosition);
        }

        protected virtual void OnPositionBarClick()
        {
            // Both buttons log under the same event name and differ only in the click parameter;
            // the event is logged before any listener runs.
            Flurry.LogEventWithParameters("PositionInfoView", new Dictionary<string, string> {{"click", "PositionBar"}});
            var handler = PositionBarClick;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnTeleportButtonClick()
        {
            Flurry.LogEventWithParameters("PositionInfoView", new Dictionary<string, string> {{"click", "TeleportButton"}});
            var handler = TeleportButtonClick;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
