/*
 * Shows player chat lines in a scrollable HUD window that grows downward as messages arrive and
 * can then be resized by dragging a corner handle. Initialize must run before Add does anything,
 * and WidgetOnChange records the starting dead area, collider and scale that ResetSize and the
 * corner handlers restore or compare against. Add recycles message objects from the base class's
 * in-use list and cache, lays them out in the table, and grows the background until it hits its
 * maximum height. After that the panel and background are anchored to the widget and the corner
 * appears. Scroll events and two timers decide when the view jumps back to the newest message and
 * when a manual resize is undone.
 */
using System;
using Planet.Tools;
using Planet.View.Factory;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.OnScreenMessage;
using Uniject;
using UnityEngine;
using Uniject.Impl;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow
{
	internal class ChatMessagesWindowView : OnScreenMessagesWindowViewBase, IChatMessagesWindowView
	{
		/// <summary>
		/// Seconds after the user scrolls away before new messages may reset the scroll position
		/// again.
		/// </summary>
		private const int AutoscrollResetDelay = 60;
		/// <summary>
		/// Seconds after a manual resize before a new message restores the initial size.
		/// </summary>
		private const int ResetSizeDelay = 30;

		private readonly IPoolableFactory<IOnScreenMessage> _onScreenMessageFactory;
		private float _autoScrollDisablingTime;
		private int _backgroundMaxHeight;
		private Vector3 _collidersScreenPos;
		private Rect _initialDeadArea;
		private Vector2 _initialWidgetScale;
		private bool _initialized;
		private bool _maxHeightReached;
		private bool _newMessageArrived;
		private Vector2 _maxSize;
		private int _maxVisibleSize;
		private Vector2 _collidersSize;
		private Vector2 _widgetInitialSize;
		/// <summary>
		/// float.MaxValue means no resize is pending, because Time.time minus it is never above
		/// ResetSizeDelay.
		/// </summary>
		private float _widgetSizeChangingTime = float.MaxValue;
		private readonly Color _selectedArrowColor = Color.white;
		private readonly Color _unselectedArrowColor = new Color(1f, 1f, 1f, 0.6f);
		private bool _isAutoScrollEnabled = true;
		[Specify("Corner")]
		private UISprite _corner;
		[Specify("Background")]
		private UISprite _background;
		[Specify("Background")]
		private BoxCollider _boxCollider;
		[Specify("ScrollView")]
		private UIPanel _uiPanel;
		[Specify("ScrollView")]
		private UIScrollViewAdv _uiScrollView;
		
		public event Action<IOnScreenMessage> MessageClicked;
		public event Action<bool> Resizing;
		public event Action ViewAreaShrunk;

		public ChatMessagesWindowView([Resource ("Prefabs/View/Game/HUD/ChatMessagesWindow", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj,
			IPoolableFactory<IOnScreenMessage> onScreenMessageFactory)
			: base(obj)
		{
			_onScreenMessageFactory = onScreenMessageFactory;
			// The scroll bar's position decides whether new messages keep the view on the latest
			// line.
			_uiScrollView.BottomReached += UIScrollViewOnBottomReached;
			_uiScrollView.MovedBottom += UIScrollViewOnMovedBottom;
			// The message table is the scroll view's first child.
			UITable = _uiScrollView.transform.GetChild(0).GetComponent<UITablePositioned>();
			// The background stays unanchored until the maximum height is reached, so Add can set
			// its height directly.
			_background.SetUnifiedAnchor((Transform)null);
			_corner.color = _unselectedArrowColor;
			// The resize handle stays hidden until Add anchors the background after the window
			// reaches full height.
			_corner.enabled = false;
			UIEventListener.Get(_corner.gameObject).onPress += CornerOnPress;
			UIEventListener.Get(_corner.gameObject).onDrag += CornerOnDrag;
		}

		public void Add(int playerId, string playerName, string message)
		{
			// The text is "name> message". The sender's id goes into Metadata so a MessageClicked
			// handler can tell who wrote it. Add returns null before Initialize, hence the check.
			var chatMessage = Add(string.Format("{0}> {1}", playerName, message));
			if (chatMessage != null)
			{
				chatMessage.Metadata = playerId;
			}
		}

		public override IOnScreenMessage Add(string message, Color color)
		{
			if (!_initialized)
			{
				return null;
			}
			if (!IsShown)
			{
				// SetEnabled uses this flag to lay out the table again once the window is shown.
				_newMessageArrived = true;
			}

			IOnScreenMessage freeChatMessage;
			var messageInUseNum = MessageInUse.Count;
			// When the list is full, the message with the lowest id is reused. Ids count up, so
			// that is the oldest, and the count stays at MaxVisibleMessagesCount. For example,
			// with a limit of 3 and ids 0,1,2, message 0 is taken and becomes id 3.
			var messageWillBeRemoved = messageInUseNum == MaxVisibleMessagesCount;
			if (messageWillBeRemoved)
			{
				freeChatMessage = MessageInUse.Values[0];
				MessageInUse.Remove(freeChatMessage.Id);
			}
			else if (MessageInCache.Count > 0)
			{
				freeChatMessage = MessageInCache.Pop();
			}
			else
			{
				// New items get the scroll view and click handler once here. Recycled items
				// already have them, so the handler is never added twice.
				freeChatMessage = _onScreenMessageFactory.CreateItem();
				freeChatMessage.SetScrollView(_uiScrollView);
				freeChatMessage.Clicked += OnMessageClicked;
			}
			freeChatMessage.Initialize(message, Id++, true, color, MessagePivot, MessageWidth, MaxLinesCount,
				new UnityTransform(UITable.gameObject), false, (int)_collidersSize.x);
			freeChatMessage.SetColliderWidth(_boxCollider.size.x - UITable.transform.localPosition.x);
			// When the user has scrolled away, removing the oldest line must not move what they
			// are reading.
			if (messageWillBeRemoved && !_isAutoScrollEnabled)
			{
				// If the new oldest line is still inside the clip area, a full relayout is done
				// and the scroll bar is set back to 0.
				if (_uiPanel.IsVisible(MessageInUse.Values[0].CachedTransform.Position))
				{
					UITable.Reposition();
					_uiScrollView.verticalScrollBar.value = 0f;
				}
				else
				{
					//make an artificial repositioning without redrawing the lines
					freeChatMessage.SetAfter(MessageInUse.Values[MessageInUse.Count - 1]);
				}
			}
			else
			{
				UITable.Reposition();
			}
			_uiScrollView.UpdateScrollbars();
			MessageInUse.Add(freeChatMessage.Id, freeChatMessage);

			// Height assumes every message is as tall as the newest one: 4 messages at 20 units
			// give 80.
			var messageInUseHeight = MathU.FloorToInt(MessageInUse.Count * freeChatMessage.Size.y);
			if (!_maxHeightReached)
			{
				// Once set, this stays true until Clear. With a maximum of 100 and 20-unit lines,
				// the fifth message makes the height exactly 100. The next Add sees
				// background.height equal to the maximum and sets the flag.
				_maxHeightReached = messageInUseHeight > _backgroundMaxHeight || _background.height == _backgroundMaxHeight;
			}

			if (_maxHeightReached)
			{
				if (IsNeedToResetPosition())
				{
					_uiScrollView.Reset();
				}
				// Undoes a manual resize once no drag or scroll has refreshed
				// _widgetSizeChangingTime for ResetSizeDelay seconds.
				if(Time.time - _widgetSizeChangingTime > ResetSizeDelay)
				{
					ResetSize();
				}
				// Runs once. It ties the panel and background to the widget so corner drags resize
				// them, then shows the handle.
				if (!_background.HasAnchors())
				{
					_uiPanel.SetAnchor(Widget.cachedTransform);
					_background.SetAnchor(Widget.cachedTransform);
					_corner.enabled = true;
				}
			}
			else
			{
				if (!_background.enabled)
				{
					_background.enabled = true;
				}
				// Grows the background to fit. It jumps to the full height when one more line
				// would not fit: 80+20 > 100 is false, so the height stays 80.
				_background.height = messageInUseHeight + freeChatMessage.Size.y > _backgroundMaxHeight
					? _backgroundMaxHeight
					: messageInUseHeight;
			}

			return freeChatMessage;
		}

		public void Clear()
		{
			// Returns the window to its pre-maximum state so the next Add grows the background
			// from zero again.
			ResetSize();
			_corner.enabled = false;
			_maxHeightReached = false;
			_background.SetUnifiedAnchor((Transform)null);
			// Copies the list first, because CacheChatMessage removes each message from
			// MessageInUse while the loop runs.
			var oldList = new System.Collections.Generic.List<IOnScreenMessage>(MessageInUse.Values);
			foreach (var message in oldList)
			{
				CacheChatMessage(message);
			}

			_background.enabled = false;
			_background.height = 0;

			//fix the potential wrong panel position
			_uiPanel.transform.localPosition = Vector3.zero;
			_uiPanel.clipOffset = Vector2.zero;
			// Ids restart at 0, so the table's ordering begins again.
			Id = 0;
			_isAutoScrollEnabled = true;
			_uiScrollView.ResetPosition();
			_uiScrollView.UpdateScrollbars();
		}

		public void Initialize(int width, Vector2 collidersSize, int maxMessagesCount, int maxLinesCount,
			Vector2 maxSize, int maxVisibleSize, UIWidget.Pivot pivot, UISprite parent)
		{
			_maxSize = maxSize;
			_maxVisibleSize = maxVisibleSize;
			_collidersSize = collidersSize;
			var pos = parent.cachedTransform.position;
			// Moves the widget to the parent's world position, then shifts it left by half the
			// parent's width and down by half its height.
			Widget.cachedTransform.position = pos;

			pos = Widget.cachedTransform.localPosition;
			pos.y -= parent.height * 0.5f;
			pos.x -= parent.width * 0.5f;
			Widget.cachedTransform.localPosition = pos;

			Widget.width = MathU.CeilToInt(width);
			Widget.height = MathU.CeilToInt(collidersSize.y);
			_widgetInitialSize = Widget.GetVector2Scale();
			//optimization hack (we do not want to change the anchors and compute view area in each update loop)
			_uiPanel.baseClipRegion = new Vector4(width * 0.5f, -collidersSize.y * 0.5f, width, collidersSize.y);
			_uiPanel.clipOffset = Vector2.zero;
			// The colliders' height also caps how tall the background grows in Add.
			_backgroundMaxHeight = (int)collidersSize.y;
			// Message width leaves out the table's horizontal offset inside the scroll view.
			Initialize(MathU.FloorToInt(width - UITable.transform.localPosition.x), maxMessagesCount, maxLinesCount, pivot);
			_background.height = 0;
			_background.width = width;
			_background.enabled = false;
			// Set last, so Add ignores messages until all sizes above are in place.
			_initialized = true;
		}

		public override void OnDestroy()
		{
			_uiScrollView.BottomReached -= UIScrollViewOnBottomReached;
			_uiScrollView.MovedBottom -= UIScrollViewOnMovedBottom;
			_uiScrollView.MovedTop -= UIScrollViewOnMovedTop;
			base.OnDestroy();
		}

		public void ResetSize()
		{
			// Clears any pending automatic reset even when there is no recorded size to restore.
			_widgetSizeChangingTime = float.MaxValue;
			// A zero width means WidgetOnChange has not yet recorded the initial dead area, so
			// there is nothing to restore.
			if (Math.Abs(_initialDeadArea.width) < float.Epsilon)
			{
				return;
			}
			DeadArea = _initialDeadArea;
			Widget.SetVector2Scale(_initialWidgetScale);
			// DeadArea is in screen units, and multiplying by NGUIScreenRatio converts it back to
			// NGUI units for the collider.
			Vector2 newColliderSize = _initialDeadArea.size * Tools.Tools.NGUIScreenRatio;
			_boxCollider.SetSize(newColliderSize);
			foreach(var message in MessageInUse)
			{
				message.Value.SetColliderWidth(newColliderSize.x - UITable.transform.localPosition.x);
			}
			OnResizing(true);
		}

		public void Scroll(float val)
		{
			_uiScrollView.Scroll(val);
		}

		//dragging corner action
		private void CornerOnDrag(GameObject go, Vector2 delta)
		{
			// Width follows the horizontal drag. Dragging upward (positive y) shrinks the height
			// because the window extends downward.
			delta = delta.ToNGUIDimensions();
			Vector2 nguiSize = Widget.GetVector2Scale();
			Vector2 newSize = new Vector2(nguiSize.x + delta.x, nguiSize.y - delta.y);
			// An axis that would reach or pass the maximum drops its whole delta rather than
			// clamping. With a maximum of 400, a width of 390 and a delta of 20, the width stays
			// 390.
			if (newSize.x >= _maxSize.x)
			{
				delta.x = 0f;
			}
			if (newSize.y >= _maxSize.y)
			{
				delta.y = 0f;
			}
			newSize = new Vector2(nguiSize.x + delta.x, nguiSize.y - delta.y);
			Widget.SetVector2Scale(newSize);
			// Starts the ResetSizeDelay countdown that Add checks.
			_widgetSizeChangingTime = Time.time;
		}

		private void CornerOnPress(GameObject go, bool state)
		{
			_corner.color = state ? _selectedArrowColor : _unselectedArrowColor;
			bool isResized = false;
			if (!state)
			{
				// Rebuilds the clickable dead area from the background's screen position and size.
				// Height is negative because the area extends downward.
				DeadArea = new Rect(_collidersScreenPos.x, _collidersScreenPos.y, _background.width / Tools.Tools.NGUIScreenRatio, -_background.height / Tools.Tools.NGUIScreenRatio);
				var newDeadAreaSize = new Vector2(MathU.Abs(DeadArea.width), MathU.Abs(DeadArea.height));
				var initialDeadAreaSize = new Vector2(MathU.Abs(_initialDeadArea.width), MathU.Abs(_initialDeadArea.height));
				isResized = newDeadAreaSize.y <= _maxVisibleSize;
				// The collider covers 90% of the background width, and each message's collider is
				// narrowed to match.
				_boxCollider.SetSize(_background.width * 0.9f, _background.height);
				foreach (var message in MessageInUse)
				{
					message.Value.SetColliderWidth(_background.width * 0.9f - UITable.transform.localPosition.x);
				}
				// If either side is no bigger than the starting widget size, the resize is undone.
				// Below 20% of the initial dead area, ViewAreaShrunk is raised first: an initial
				// height of 200 and a new height of 30 gives 30 ≤ 40.
				if (newDeadAreaSize.x <= _initialWidgetScale.x / Tools.Tools.NGUIScreenRatio ||
					newDeadAreaSize.y <= _initialWidgetScale.y / Tools.Tools.NGUIScreenRatio)
				{
					if (newDeadAreaSize.x <= initialDeadAreaSize.x * 0.2f ||
						newDeadAreaSize.y <= initialDeadAreaSize.y * 0.2f)
					{
						OnViewAreaShrunk();
					}
					ResetSize();
					isResized = true;
				}
				if (isResized)
				{
					// A size that is accepted or restored cancels the pending automatic reset.
					_widgetSizeChangingTime = float.MaxValue;
				}
			}
			// Once the content overflows, releasing or pressing the handle turns autoscroll back
			// on and returns the scroll view to its reset position.
			if (_uiScrollView.ScrollBarIsVisible)
			{
				_isAutoScrollEnabled = true;
				_uiScrollView.Reset();
			}
			OnResizing(isResized);
		}

		private void UIScrollViewOnBottomReached()
		{
			_isAutoScrollEnabled = true;
		}

		private void UIScrollViewOnMovedBottom()
		{
			// The user scrolled away from the bottom, so autoscroll pauses and the
			// IsNeedToResetPosition countdown starts. A pending resize reset is postponed too.
			_isAutoScrollEnabled = false;
			_autoScrollDisablingTime = Time.time;
			if (_widgetSizeChangingTime < float.MaxValue)
			{
				_widgetSizeChangingTime = Time.time;
			}
		}

		private void UIScrollViewOnMovedTop()
		{
			if (!_isAutoScrollEnabled)
			{
				_autoScrollDisablingTime = Time.time;
				if (_widgetSizeChangingTime < float.MaxValue)
				{
					_widgetSizeChangingTime = Time.time;
				}
			}
		}

		protected override void WidgetOnChange()
		{
			// Puts the widget back to its initial size and the collider to the configured size.
			// The collider's centre is offset so it spans right and down from the origin.
			Widget.SetVector2Scale(_widgetInitialSize);
			_boxCollider.size = new Vector3(_collidersSize.x, _collidersSize.y, _boxCollider.size.z);
			_boxCollider.center = new Vector3(_boxCollider.size.x*0.5f, _boxCollider.size.y*-0.5f, _boxCollider.center.z);
			base.WidgetOnChange();
			// Records the starting dead area, screen position and scale in screen units. ResetSize
			// and CornerOnPress compare against or restore these values.
			_initialDeadArea = DeadArea = new Rect(DeadArea.x, DeadArea.y, _boxCollider.size.x/Tools.Tools.NGUIScreenRatio,
				_boxCollider.size.y/Tools.Tools.NGUIScreenRatio);
			_collidersScreenPos = _background.anchorCamera.WorldToScreenPoint(_background.transform.position);
			_initialWidgetScale = Widget.GetVector2Scale();
		}

		private void OnMessageClicked(IOnScreenMessage message)
		{
			if (MessageClicked != null)
			{
				MessageClicked(message);
			}
		}

		protected virtual void OnResizing(bool state)
		{
			var onResizing = Resizing;
			if (onResizing != null)
			{
				onResizing(state);
			}
		}

		protected virtual void OnViewAreaShrunk()
		{
			var onViewAreaShrunk = ViewAreaShrunk;
			if (onViewAreaShrunk != null)
			{
				onViewAreaShrunk();
			}
		}

		/// <summary>
		/// allow autoscrolling or user has done it noticeably since last time
		/// </summary>
		private bool IsNeedToResetPosition()
		{
			return _isAutoScrollEnabled || Time.time - _autoScrollDisablingTime > AutoscrollResetDelay;
		}

		protected override void SetEnabled(bool value)
		{
			base.SetEnabled(value);
			if (value && _newMessageArrived)
			{
				_newMessageArrived = false;
				// Messages added while hidden were not laid out visibly, so the table is
				// repositioned when the window is shown.
				UITable.Reposition();
				if (IsNeedToResetPosition() && _maxHeightReached)
				{
					_uiScrollView.ResetPosition();
				}
			}
		}
	}
}
