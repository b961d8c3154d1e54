/*
 * Debug overlay anchored to the hotbar that shows an averaged frame rate and the task counts
 * pushed in through Update. Double-clicking its collider toggles it, and the choice is stored in
 * PlayerPrefs under DEBUG_INFO, where the default of 1 means shown. Turning it off makes the
 * sprite and labels transparent and stops frame-rate sampling, but the object is not hidden.
 */
namespace Planet.View.Game.DebugPanelView
{
	using HotbarView;
	using Tools.NGUIExtensions;
	using Uniject;
	using Uniject.Impl;
	using UnityEngine;

	internal class DebugPanelView : ViewBase, IDebugPanelView
	{
		public DebugPanelView([Resource("Prefabs/View/Game/DebugPanel", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj, IHotbarView hotbarView) : base(obj)
		{
			// Outside debug builds, the panel's game object is destroyed.
			if (!Debug.isDebugBuild)
			{
				Obj.Destroy();
			}

			_poolsLabel.gameObject.SetActive(false);

			NGUIExtensions.SetUnifiedAnchor(_backgroundSprite, hotbarView.Transform.cachedTransform, new[] { 0, 0, 0, 30 }, NGUIExtensions.UnifiedAnchorRelative.LeftRightTop);

			UIEventListener.Get(_colliderWidget.gameObject).onDoubleClick += go => BackgroundOnDoubleClick();

			// Colours are captured before SetEnabled can make them transparent, so they can be
			// restored when the panel is re-enabled.
			_initialBackgroundColor = _backgroundSprite.color;
			_initialLabelColor = _fpsLabel.color;

			if (PlayerPrefs.GetInt("DEBUG_INFO", 1) == 0)
			{
				SetEnabled(false);
			}
		}

		public void Update(int tasksCount, int runAlways, int high, int normal, int belowNormal)
		{
			_threadsLabel.text = string.Format("Tasks: {0}, {1}, {2}, {3}, {4}", tasksCount, runAlways, high, normal, belowNormal);
		}

		/// <summary>
		/// Each frame adds timeScale / deltaTime, so at a timeScale of 1 and a deltaTime of 0.02 it
		/// adds 50. The label is refreshed at most once per second with the mean of those samples:
		/// red below 10, yellow below 29.9 and white otherwise. The sums then restart.
		/// </summary>
		public override void Update()
		{
			if (!_enabled)
			{
				return;
			}

			// Measure average frames per second
			_accum += Time.timeScale / Time.deltaTime;
			++_frames;

			_fps = _accum / _frames;

			// Interval ended - update GUI text and start new interval
			if (Time.time - _lastTime < 1.0f)
			{
				return;
			}
			_lastTime = Time.time;

			_fpsLabel.color = _fps < 10 ? Color.red : _fps < 29.9 ? Color.yellow : Color.white;
			_fpsLabel.text = string.Format("FPS: {0:F1}", _fps);

			_accum = 0.0f;
			_frames = 0;
		}

		private void BackgroundOnDoubleClick()
		{
			SetEnabled(!_enabled);
			PlayerPrefs.SetInt("DEBUG_INFO", _enabled ? 1 : 0);
		}

		private void SetEnabled(bool enable)
		{
			_enabled = enable;
			_backgroundSprite.color = _enabled ? _initialBackgroundColor : _transparentColor;
			_fpsLabel.color = _enabled ? _initialLabelColor : _transparentColor;
			_poolsLabel.color = _enabled ? _initialLabelColor : _transparentColor;
			_threadsLabel.color = _enabled ? _initialLabelColor : _transparentColor;
		}

		#region Fields

		[Specify("Background")]
		private UISprite _backgroundSprite = null;

		[Specify("ColliderWidget")]
		private UIWidget _colliderWidget = null;

		private readonly Color _initialBackgroundColor;
		private readonly Color _initialLabelColor;

		[Specify("FPSLabel")]
		private UILabel _fpsLabel = null;

		private float _lastTime;
		private float _accum;
		private float _fps;
		private int _frames;

		[Specify("PoolsLabel")]
		private UILabel _poolsLabel = null;

		[Specify("ThreadsLabel")]
		private UILabel _threadsLabel = null;

		private readonly Color _transparentColor = new Color(0, 0, 0, 0);
		private bool _enabled = true;

		#endregion
	}
}
