/*
 * Shows the player's direction, chunk coordinates and a remaining-time value in a HUD bar anchored
 * to the UI root. In debug builds it also shows a world and local position line. Clicks on the bar
 * or the teleport button are raised as events. SetOffset moves the bar vertically relative to the
 * anchors captured at construction.
 */
using System;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.Position
{
	public class PositionInfoView : BaseHUDView, IPositionInfoView
	{
		private readonly AnchorAbsolute _originalAnchors;

		[Specify("Position/Background")]
		private UISprite _background;

		[Specify("Position/LabelX")]
		private UILabel _chunkLabelX;

		[Specify("Position/LabelZ")]
		private UILabel _chunkLabelZ;

		[Specify("Direction/Label")]
		private UILabel _directionLabel;

		[Specify("PositionLabel")]
		private UILabel _positionLabel;

		[Specify("PlayerTeleport/Background")]
		private UISprite _teleportBackground;

		[Specify("TTL/Label")]
		private UILabel _ttlLabel;

		public PositionInfoView([Resource("Prefabs/View/Game/HUD/PositionInfo", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, IUIRootInheritor uiRootInheritor)
			: base(obj)
		{
			UIEventListener.Get(_background.gameObject).onClick += go => OnPositionBarClicked();
			UIEventListener.Get(_teleportBackground.gameObject).onClick += go => OnTeleportClicked();

			Widget.SetAnchor(uiRootInheritor.Transform);
			if (!UnityEngine.Debug.isDebugBuild)
			{
				// The exact position label only appears in debug builds.
				_positionLabel.gameObject.SetActive(false);
			}
			// The anchors are saved once so that SetOffset always starts from them.
			_originalAnchors = Widget.GetAnchorsAbsolute();
		}

		public event Action PositionBarClicked;
		public event Action TeleportButtonClicked;

		public int Height
		{
			get
			{
				// Converts the background's NGUI height into screen pixels, rounded up.
				return MathU.CeilToInt(_background.height / Tools.Tools.NGUIScreenRatio);
			}
		}

		public void UpdatePositionInfo(string direction, Vector2i chunkPosition, TimeSpan ttl,
			Vector3i? localPosition = null, Vector3i? worldPosition = null)
		{
			_directionLabel.text = direction;
			// InvariantCulture keeps chunk numbers free of locale-specific digits or separators.
			_chunkLabelX.text = chunkPosition.X.ToString(System.Globalization.CultureInfo.InvariantCulture);
			_chunkLabelZ.text = chunkPosition.Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
			string ttlText;
			// With one or more whole days, days and hours are shown. Otherwise hours and minutes
			// appear zero-padded: 3 h 5 min gives "03:05".
			if (ttl.Days > 0)
			{
				ttlText = string.Format("{0}© {1}‡", ttl.Days, ttl.Hours);
			}
			else
			{
				ttlText = string.Format("{0:00}:{1:00}", ttl.Hours, ttl.Minutes);
			}
			_ttlLabel.text = ttlText;

			if (!UnityEngine.Debug.isDebugBuild || !localPosition.HasValue || !worldPosition.HasValue)
			{
				return;
			}

			var locPos = localPosition.Value;
			var worPos = worldPosition.Value;
			// World coordinates come first, followed by local coordinates in parentheses.
			_positionLabel.text = string.Format("{0}, {1}, {2} ({3}, {4}, {5})", worPos.X, worPos.Y, worPos.Z, locPos.X,
				locPos.Y, locPos.Z);
		}
		
		public void SetOffset(int pixels)
		{
			// Both bottom and top move down by the same amount, so the bar shifts without changing
			// height. It starts from the saved anchors, so calling SetOffset(20) twice still gives
			// an offset of 20.
			Widget.SetUnifiedAnchor(Widget.leftAnchor.target, _originalAnchors.Left, _originalAnchors.Right,
				_originalAnchors.Bottom - pixels, _originalAnchors.Top - pixels);
		}

		private void OnPositionBarClicked()
		{
			if (PositionBarClicked != null)
			{
				PositionBarClicked();
			}
		}

		private void OnTeleportClicked()
		{
			if (TeleportButtonClicked != null)
			{
				TeleportButtonClicked();
			}
		}
	}
}
