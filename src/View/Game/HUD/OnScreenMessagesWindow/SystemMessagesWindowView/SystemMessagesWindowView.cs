/*
 * Shows short-lived system messages above the hotbar, with newer messages stacked after older
 * ones. Initialize creates the whole pool up front. It parks each message far off screen and
 * caches it after 100 ms, so Add normally takes from the cache or reuses the oldest shown message.
 * Every message shown while the window is visible is cached again after the configured seconds.
 * CacheChatMessage and SetEnabled re-run Reposition so the stack closes up.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Controller;
using Planet.Tools.Extensions;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Shared.OnScreenMessage;
using Uniject;
using UnityEngine;
using Uniject.Impl;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView
{
	internal class SystemMessagesWindowView : OnScreenMessagesWindowViewBase, ISystemMessagesWindowView
	{
		private readonly IDelayedStartLauncher _delayedStartLauncher;
		private readonly IPoolableFactory<IOnScreenMessage> _onScreenMessageFactory;
		private readonly IHotbarView _hotbarView;
		/// <summary>
		/// Local position of the oldest visible message. The others follow it through SetAfter.
		/// </summary>
		private readonly Vector3 _firstItemPosition = new Vector3(0, 11, 0);
		private int _showTimeInSecs = 5;
		[Specify("Items")]
		private UITablePositioned _uiTable;

		public SystemMessagesWindowView([Resource("Prefabs/View/Game/HUD/SystemMessagesWindow",
			ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, IDelayedStartLauncher delayedStartLauncher,
			IPoolableFactory<IOnScreenMessage> onScreenMessageFactory,
			IHotbarView hotbarView)
			: base(obj)
		{
			_delayedStartLauncher = delayedStartLauncher;
			_onScreenMessageFactory = onScreenMessageFactory;
			_hotbarView = hotbarView;
			UITable = _uiTable;
			Widget.onChange += OnChange;
		}

		private void OnChange()
		{
			// Keeps the window anchored to the hotbar whenever the widget changes.
			Widget.SetAnchor(_hotbarView.Transform.cachedTransform);
		}

		public override IOnScreenMessage Add(string message, Color color)
		{
			IOnScreenMessage freeMessage;
			// Ids count down here, so Last() has the highest key, which is the oldest message. Its
			// pending hide timer is stopped before it is reused.
			if (MessageInUse.Count == MaxVisibleMessagesCount)
			{
				var lastNode = MessageInUse.Last();
				freeMessage = lastNode.Value;
				freeMessage.DelayedStartLauncher.StopAll();
				MessageInUse.Remove(freeMessage.Id);
			}
			else
			{
				freeMessage = MessageInCache.Pop();
			}
			// Id-- gives each newer message a smaller key than the ones before.
			freeMessage.Initialize(message, Id--, IsShown, color, MessagePivot, MessageWidth, MaxLinesCount,
				new UnityTransform(UITable.gameObject));
			if (IsShown)
			{
				// Converts seconds to milliseconds: the default of 5 gives 5000.
				freeMessage.DelayedStartLauncher.PerformAction(() => CacheChatMessage(freeMessage), _showTimeInSecs*1000);
			}
			MessageInUse.Add(freeMessage.Id, freeMessage);
			Reposition();
			return freeMessage;
		}

		public void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot)
		{
			base.Initialize(_hotbarView.Transform.width, maxMessagesCount, maxLinesCount, pivot);
			_showTimeInSecs = showTimeInSecs;
			for (var i = 0; i < maxMessagesCount; i++)
			{
				var msg = _onScreenMessageFactory.CreateItem();
				// The pool is filled with empty yellow messages moved to int.MaxValue on every
				// axis. They stay out of view until the 100 ms action moves them into the cache.
				msg.Initialize(string.Empty, Id--, IsShown, Color.yellow, MessagePivot, MessageWidth, MaxLinesCount,
					new UnityTransform(UITable.gameObject));
				msg.SetLocalPosition(Vector3.one*int.MaxValue);
				msg.DelayedStartLauncher.PerformAction(() => CacheChatMessage(msg), 100);
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			MessageInCache.Clear();
		}

		protected override void CacheChatMessage(IOnScreenMessage onScreenMessage)
		{
			base.CacheChatMessage(onScreenMessage);
			if (onScreenMessage != null)
			{
				Reposition();
			}
		}

		public void Reposition()
		{
			IOnScreenMessage prevPanel = null;
			// Walks from the highest key (oldest) to the lowest (newest). It pins the oldest at
			// _firstItemPosition and places each newer one after the previous.
			for (int i = MessageInUse.Keys.Count - 1; i >= 0; i--)
			{
				var key = MessageInUse.Keys[i];
				var message = MessageInUse[key];
				if (prevPanel == null)
				{
					message.SetLocalPosition(_firstItemPosition);
				}
				else
				{
					message.SetAfter(prevPanel);
				}
				prevPanel = message;
			}
		}

		protected override void SetEnabled(bool value)
		{
			base.SetEnabled(value);
			foreach (var message in MessageInUse.Values)
			{
				var msg = message;
				msg.Enabled = value;
				if (value)
				{
					msg.DelayedStartLauncher.StopAll();
					// On showing, every message's hide timer restarts from zero, so each one stays
					// the full duration again.
					msg.DelayedStartLauncher.PerformAction(() => CacheChatMessage(msg), _showTimeInSecs*1000);
				}
			}
			if (value)
			{
				Reposition();
			}
		}
	}
}
