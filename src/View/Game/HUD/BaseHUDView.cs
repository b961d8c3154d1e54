/*
 * Base for HUD views that measure their widget's screen rectangle once after layout, expose it as
 * DeadArea and then raise Ready. The constructor subscribes to the widget's onChange, and the
 * handler unsubscribes itself, so the measurement happens only on the first change.
 */
namespace Planet.View.Game.HUD
{
	using System;
	using Tools;
	using Tools.NGUIExtensions;
	using Uniject;
	using Uniject.Impl;
	using UnityEngine;

	public abstract class BaseHUDView : ViewBase, IBaseHUDView
	{
		protected BaseHUDView(TestableGameObject obj) : base(obj)
		{
			_widget.onChange += WidgetOnChange;
		}

		public event Action Ready;

		public Rect DeadArea { get; protected set; }

		protected UIWidget Widget
		{
			get { return _widget; }
		}

		protected virtual void OnReady()
		{
			var handler = Ready;
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>
		/// x and y are the fractions of width and height from the pivot back to the rectangle's
		/// lower-left corner in screen space, where y grows upward. TopLeft gives x 0 and y 1, so a
		/// 100 by 40 widget at screen (200, 300) yields a rect starting at (200, 260). Pivots that
		/// only log a warning keep the centred 0.5 fractions.
		/// </summary>
		protected virtual void WidgetOnChange()
		{
			Widget.onChange -= WidgetOnChange;

			Vector3 screenPoint = Widget.anchorCamera.WorldToScreenPoint(Widget.transform.position);
			Vector2 widgetScale = Widget.GetVector2Scale(true);

			float x = 0.5F;
			float y = 0.5F;

			switch (_widget.pivot)
			{
				case UIWidget.Pivot.TopLeft:
					y = 1;
					x = 0;
					break;
				case UIWidget.Pivot.Top:
					y = 1f;
					break;
				case UIWidget.Pivot.TopRight:
					Logger.LogWarning(Logger.LogComponents.GUI, "Add code for such pivot");
					break;
				case UIWidget.Pivot.Left:
					Logger.LogWarning(Logger.LogComponents.GUI, "Add code for such pivot");
					break;
				case UIWidget.Pivot.Center:
					break;
				case UIWidget.Pivot.Right:
					Logger.LogWarning(Logger.LogComponents.GUI, "Add code for such pivot");
					break;
				case UIWidget.Pivot.BottomLeft:
					Logger.LogWarning(Logger.LogComponents.GUI, "Add code for such pivot");
					break;
				case UIWidget.Pivot.Bottom:
					Logger.LogWarning(Logger.LogComponents.GUI, "Add code for such pivot");
					break;
				case UIWidget.Pivot.BottomRight:
					Logger.LogWarning(Logger.LogComponents.GUI, "Add code for such pivot");
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			DeadArea = new Rect(screenPoint.x - widgetScale.x * x, screenPoint.y - widgetScale.y * y, widgetScale.x, widgetScale.y);

			OnReady();
			// The anchor is cleared only after Ready has been raised, so from then on the widget
			// no longer follows its anchor target.
			Widget.SetAnchor((Transform)null);
		}

		[Specify("")]
		private UIWidget _widget = null;
	}
}
