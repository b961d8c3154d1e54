/*
 * Holds the bookkeeping shared by the on-screen message windows. MessageInUse keeps shown messages
 * sorted by id, and MessageInCache stacks hidden ones for reuse. Subclasses supply Add and must
 * call Initialize first to set message width, line limit, pivot and maximum count. Toggle flips a
 * visibility flag, and Show does nothing while that flag is off.
 */
using System.Collections.Generic;
using Planet.Tools;
using Planet.View.Shared.OnScreenMessage;
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow
{
	internal abstract class OnScreenMessagesWindowViewBase : BaseHUDView, IOnScreenMessagesWindowViewBase
	{
		/// <summary>
		/// Hidden message objects kept for reuse instead of creating new ones.
		/// </summary>
		protected readonly Stack<IOnScreenMessage> MessageInCache = new Stack<IOnScreenMessage>(5);
		/// <summary>
		/// Keyed by message id, so Values[0] is the lowest id and Last() the highest.
		/// </summary>
		protected readonly SortedList<int, IOnScreenMessage> MessageInUse = new SortedList<int, IOnScreenMessage>(5);
		private bool _toggleState = true;

		protected OnScreenMessagesWindowViewBase(TestableGameObject obj)
			: base(obj)
		{
		}

		protected int Id
		{
			get;
			set;
		}

		protected int MaxLinesCount
		{
			get;
			private set;
		}

		protected int MaxVisibleMessagesCount
		{
			get;
			private set;
		}

		protected UIWidget.Pivot MessagePivot
		{
			get;
			private set;
		}

		protected int MessageWidth
		{
			get;
			private set;
		}

		protected bool ToggleState
		{
			get
			{
				return _toggleState;
			}
		}

		protected UITablePositioned UITable { get; set; }

		public IOnScreenMessage Add(string message)
		{
			return Add(message, Color.white);
		}

		public void Toggle()
		{
			_toggleState = !_toggleState;
			// While toggled off, Show will not bring the window back.
			SetEnabled(_toggleState);
		}

		public override void OnDestroy()
		{
			MessageInUse.Clear();
		}

		public override void Show()
		{
			if (ToggleState)
			{
				SetEnabled(true);
				base.Show();
			}
		}

		public abstract IOnScreenMessage Add(string message, Color color);

		protected virtual void CacheChatMessage(IOnScreenMessage onScreenMessage)
		{
			if (onScreenMessage != null)
			{
				// The Contains check stops a message that is cached twice from being pushed twice.
				// It is still disabled only once and always removed from the in-use list.
				if (!MessageInCache.Contains(onScreenMessage))
				{
					MessageInCache.Push(onScreenMessage);
					onScreenMessage.Enabled = false;
				}
				MessageInUse.Remove(onScreenMessage.Id);
			}
		}

		protected void Initialize(int width, int maxMessagesCount, int maxLinesCount, UIWidget.Pivot pivot)
		{
			MessageWidth = width;
			MaxVisibleMessagesCount = maxMessagesCount;
			MaxLinesCount = maxLinesCount;
			MessagePivot = pivot;
			// Subclass Add methods compare the in-use count with this value, so values below 1 are
			// logged as errors.
			if (MaxVisibleMessagesCount < 1)
			{
				 Logger.LogError(new[] { "IOnScreenMessagesWnd: MaxVisibleMessagesCount < 1" });
			}
		}

		protected virtual void SetEnabled(bool value)
		{
			if (value)
			{
				base.Show();
			}
			else
			{
				base.Close();
			}
		}
	}
}
