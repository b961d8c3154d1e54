/*
 * Touch controls that combine on-screen fly, jump and sneak buttons with a joystick, forwarding
 * their input as this view's own events filtered by fly mode. The view reports Ready once both the
 * joystick and the buttons widget have laid out, collecting their screen rectangles into
 * DeadAreas. SetLeftHandMode re-anchors the buttons and repeats that handshake. Showing the view
 * also shows a banner ad, and closing it hides banner ads.
 */
namespace Planet.View.Game.HUD.Controls
{
	using System;
	using Ads;
	using Tools;
	using Tools.NGUIExtensions;
	using UIRootInheritor;
	using Uniject;
	using Uniject.Impl;
	using UnityEngine;

	public class ControlsView : ViewBase, IControlsView
	{
		public ControlsView([Resource("Prefabs/View/Game/HUD/Controls", ScenePath = "UI Root/Game")] TestableGameObject obj, IJoystick joystick, IUIRootInheritor uiRootInheritor) : base(obj)
		{
			_uiRootInheritor = uiRootInheritor;

			_buttonsWidget.SetAnchor(_uiRootInheritor.Transform);
			_buttonsWidget.onChange += ButtonsWidgetOnChange;
			_flyButton.Clicked += FlyButtonOnClick;
			_jumpButton.Clicked += JumpButtonOnClick;
			_jumpButton.Pressed += JumpButtonOnPress;
			_sneakButton.Clicked += SneakButtonOnClick;
			_sneakButton.Pressed += SneakButtonOnPress;

			Joystick = joystick;
			Joystick.JumpButtonClicked += JoystickOnJumpButtonClicked;
			Joystick.JumpButtonPressed += JoystickOnJumpButtonPressed;
			Joystick.PositionChanged += JoystickOnPositionChanged;
			Joystick.Ready += JoystickOnReady;

			// The prefab places sneak on top and jump at the bottom. Fly mode swaps these captured
			// positions.
			_topButtonPosition = _sneakButton.transform.localPosition;
			_bottomButtonPosition = _jumpButton.transform.localPosition;

			_flyButton.DisableClickSound();
			_jumpButton.DisableClickSound();
			_sneakButton.DisableClickSound();
		}

		public event Action FlyButtonClick;

		public event Action JumpButtonClick;

		public event Action<bool> JumpButtonPress;

		public event Action SneakButtonClick;

		public event Action<bool> SneakButtonPress;

		public event Action<Vector2> PositionChanged;

		public event Action Ready;

		public IJoystick Joystick { get; private set; }

		public UIWidget Widget
		{
			get
			{
				return _buttonsWidget;
			}
		}

		public Rect[] DeadAreas
		{
			get
			{
				return _deadAreas;
			}
		}

		public override void Show()
		{
			AdsManager.ShowBannerAd();

			base.Show();
		}

		public override void Close()
		{
			AdsManager.HideAllBannerAds();

			base.Close();
		}

		/// <summary>
		/// When entering fly mode while sneaking, SneakButtonClick is raised through
		/// SneakButtonOnClick. Its !IsFlyMode guard still passes because _isFlyMode is assigned
		/// only at the end of this setter. Jump gets an arrow icon and sneak gets the same arrow
		/// rotated 180 degrees. Leaving fly mode resets both buttons and restores their positions.
		/// </summary>
		public bool IsFlyMode
		{
			get { return _isFlyMode; }
			set
			{
				_flyButton.Active = value;

				if (value)
				{
					if (IsSneakMode)
					{
						SneakButtonOnClick();
					}

					_jumpButton.SetIconSprite
					(
						"JoystickArrow2",
						new UIRect.AnchorPoint(0.5f) { absolute = -37 },
						new UIRect.AnchorPoint(0.5f) { absolute = 37 },
						new UIRect.AnchorPoint(0.5f) { absolute = -32 },
						new UIRect.AnchorPoint(0.5f) { absolute = 32 }
					);

					_sneakButton.SetIconSprite("JoystickArrow2");
					_sneakButton.Icon.transform.localRotation = Quaternion.Euler(0, 0, 180);
					
					_jumpButton.transform.localPosition = _topButtonPosition;
					_sneakButton.transform.localPosition = _bottomButtonPosition;
				}
				else
				{
					_jumpButton.Reset();
					_sneakButton.Reset();
					_sneakButton.Icon.transform.localRotation = Quaternion.Euler(Vector3.zero);
					_jumpButton.transform.localPosition = _bottomButtonPosition;
					_sneakButton.transform.localPosition = _topButtonPosition;
				}

				_isFlyMode = value;
			}
		}

		public bool IsSneakMode
		{
			get { return _isSneakMode; }
			set
			{
				_isSneakMode = value;
				_sneakButton.Active = value;
			}
		}
		
		public void EnableCross(bool value)
		{
			_cross.gameObject.SetActive(value);
		}

		/// <summary>
		/// Clearing _readyFlags and re-subscribing both one-shot layout handlers makes Ready fire
		/// again once the re-anchored buttons and the joystick both report.
		/// </summary>
		public void SetLeftHandMode(bool isLeftHand)
		{
			_readyFlags = ReadyFlags.None;

			if (isLeftHand)
			{
				_buttonsWidget.SetUnifiedAnchor(_uiRootInheritor.Transform, _leftHanded, NGUIExtensions.UnifiedAnchorRelative.BottomLeft);
			}
			else
			{
				_buttonsWidget.SetUnifiedAnchor(_uiRootInheritor.Transform, _rightHanded, NGUIExtensions.UnifiedAnchorRelative.BottomRight);
			}
			_buttonsWidget.onChange += ButtonsWidgetOnChange;
			
			Joystick.SetLeftHandMode(isLeftHand);
			Joystick.Ready += JoystickOnReady;
		}

		/// <summary>
		/// The buttons widget's local scale is divided by buttonsScale, and the left-handed offsets
		/// shrink with it. With {6, 87, ...} and a buttonsScale of 2, entry 1 becomes 43 and entry
		/// 0 becomes 6 - (87 - 43) = -38. Only _leftHanded changes, and it takes effect on the next
		/// SetLeftHandMode(true). Each call compounds on the previous values.
		/// </summary>
		public void SetScale(float buttonsScale, float joysticksScale)
		{
			_buttonsWidget.transform.localScale /= buttonsScale;
			Joystick.SetScale(joysticksScale);

			var oldRx = _leftHanded[1];
			_leftHanded[1] = (int)(_leftHanded[1] / buttonsScale);
			_leftHanded[0] = _leftHanded[0] - (MathU.Abs(oldRx) - MathU.Abs(_leftHanded[1]));
		}
		private void FlyButtonOnClick()
		{
			OnFlyButtonClick();
		}

		/// <summary>
		/// Jump clicks from either the joystick or the button are dropped in fly mode, while jump
		/// presses always pass through.
		/// </summary>
		private void JoystickOnJumpButtonClicked()
		{
			if (!IsFlyMode)
			{
				OnJumpButtonClick();
			}
		}

		private void JoystickOnJumpButtonPressed(bool state)
		{
			OnJumpButtonPress(state);
		}

		private void JumpButtonOnClick()
		{
			if (!IsFlyMode)
			{
				OnJumpButtonClick();
			}		
			
		}

		private void JumpButtonOnPress(bool state)
		{
			OnJumpButtonPress(state);
		}

		private void SneakButtonOnClick()
		{
			if (!IsFlyMode)
			{
				OnSneakButtonClick();
			}
		}

		/// <summary>
		/// Sneak presses are forwarded only in fly mode, and sneak clicks only outside it.
		/// </summary>
		private void SneakButtonOnPress(bool state)
		{
			if (IsFlyMode)
			{
				OnSneakButtonPress(state);
			}
		}

		private void JoystickOnPositionChanged(Vector2 vector2)
		{
			if (PositionChanged != null)
			{
				PositionChanged(vector2);
			}
		}

		/// <summary>
		/// One-shot handler: it unsubscribes itself and stores the joystick's dead area in slot 0.
		/// </summary>
		private void JoystickOnReady()
		{
			Joystick.Ready -= JoystickOnReady;

			_deadAreas[0] = Joystick.DeadArea;

			_readyFlags |= ReadyFlags.Joystick;
			if (_readyFlags == ReadyFlags.All)
			{
				OnReady();
			}
		}

		private void OnFlyButtonClick()
		{
			if (FlyButtonClick != null)
			{
				FlyButtonClick();
			}
		}		
		
		protected virtual void OnJumpButtonClick()
		{
			var handler = JumpButtonClick;
			if (handler != null)
			{
				handler();
			}
		}

		private void OnJumpButtonPress(bool state)
		{
			if (JumpButtonPress != null)
			{
				JumpButtonPress(state);
			}
		}

		private void OnReady()
		{
			var handler = Ready;
			if (handler != null)
			{
				handler();
			}
		}

		private void OnSneakButtonClick()
		{
			if (SneakButtonClick != null)
			{
				SneakButtonClick();
			}
		}

		private void OnSneakButtonPress(bool state)
		{
			if (SneakButtonPress != null)
			{
				SneakButtonPress(state);
			}
		}

		/// <summary>
		/// The buttons rectangle treats the widget's position as its lower-right corner. A 200 by
		/// 100 widget at screen (800, 50) therefore covers x from 600 to 800 and y from 50 to 150.
		/// </summary>
		private void ButtonsWidgetOnChange()
		{
			_buttonsWidget.onChange -= ButtonsWidgetOnChange;

			_readyFlags |= ReadyFlags.Controls;

			var widgetScale = _buttonsWidget.GetVector2Scale(true);
			var screenPoint = _buttonsWidget.anchorCamera.WorldToScreenPoint(_buttonsWidget.transform.position);

			_deadAreas[1] = new Rect(screenPoint.x - widgetScale.x, screenPoint.y, widgetScale.x, widgetScale.y);

			if (_readyFlags == ReadyFlags.All)
			{
				OnReady();
			}
		}

		private readonly Rect[] _deadAreas = new Rect[2];

		/// <summary>
		/// Four offsets passed to SetUnifiedAnchor for the right- and left-handed layouts. SetScale
		/// rewrites the first two left-handed entries.
		/// </summary>
		private readonly int[] _rightHanded = { -87, -6, 6, 250 };
		private readonly int[] _leftHanded = { 6, 87, 6, 250 };

		private readonly Vector3 _bottomButtonPosition;
		private readonly Vector3 _topButtonPosition;

		[Specify("BottomRightButtons/2.FlyButton")]
		private UIStateButton _flyButton = null;
		[Specify("BottomRightButtons/3.JumpButton")]
		private UIIconButton _jumpButton = null;
		[Specify("BottomRightButtons/1.SneakButton")]
		private UIStateButton _sneakButton = null;

		[Specify("BottomRightButtons")]
		private UIWidget _buttonsWidget = null;
		[Specify("Cross")]
		private UISprite _cross = null;

		private bool _isFlyMode;
		private bool _isSneakMode;
		private ReadyFlags _readyFlags;
		private readonly IUIRootInheritor _uiRootInheritor;

		/// <summary>
		/// Joystick is 1 and Controls is 4, so All is 5. It is reached only after both handlers
		/// have run since the flags were last cleared.
		/// </summary>
		[Flags]
		private enum ReadyFlags
		{
			None = 0,
			Joystick = 1 << 0,
			Controls = 1 << 2,

			All = Joystick | Controls
		}
	}
}
