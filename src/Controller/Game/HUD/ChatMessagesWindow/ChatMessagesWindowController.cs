/*
 * Drives the HUD chat window by passing add, clear, toggle and setup calls to its view. It
 * re-raises the view's message-click, resizing and area-shrunk events as its own. Clicked messages
 * are turned into a player id and a nickname.
 */
using Planet.View;
using Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow;
using Planet.View.Shared.OnScreenMessage;
using UnityEngine;

namespace Planet.Controller.Game.HUD.ChatMessagesWindow
{
	internal class ChatMessagesWindowController : BaseHUDController, IChatMessagesWindowController
	{
		private const int MaxInstantiatedChatMessagesCount = 64;
		private const int MaxLinesCount = 1;
		private const int MaxMessagesCount = 8;
		private const int MaxColliderHeight = 144;
		private readonly IChatMessagesWindowView _view;

		public ChatMessagesWindowController(IViewStack viewStack, IChatMessagesWindowView view) : base(viewStack, view)
		{
			_view = view;
			_view.MessageClicked += ViewOnMessageClicked;
			_view.Resizing += ViewOnResizing;
			_view.ViewAreaShrunk += ViewOnViewAreaShrunk;
		}

		public event System.Action DeadAreaChanged;
		public event System.Action<int, string> MessageClicked;
		public event System.Action<bool> Resizing;
		public event System.Action ViewAreaShrunk;

		public override IView View
		{
			get { return _view; }
		}

		public void Add(int playerId, string name, string message)
		{
			// Locks on the view so that concurrent Add calls reach it one at a time; no other
			// member here takes this lock.
			lock (_view)
			{
				_view.Add(playerId, name, message);
			}
		}

		public void ClearChat()
		{
			_view.Clear();
		}

		public void Initialize(int width, int colliderWidth, Vector2 maxSize, int maxVisibleSize, UIWidget.Pivot pivot,
			UISprite parent)
		{
			// The collider height is capped at 144. For example, maxVisibleSize 200 gives a height
			// of 144, and maxVisibleSize 100 gives 100.
			var colliderSize = new Vector2(colliderWidth, Mathf.Min(maxVisibleSize, MaxColliderHeight));
			_view.Initialize(width, colliderSize, MaxInstantiatedChatMessagesCount, MaxLinesCount, maxSize, maxVisibleSize,
				pivot, parent);
		}

		public override void ShowView()
		{
			_view.ResetSize();
			base.ShowView();
		}

		public bool Toggle()
		{
			_view.Toggle();
			// Returns the visibility as it stands after the toggle.
			return View.IsShown;
		}

		protected virtual void OnMessageClicked(int playerId, string nickname)
		{
			var handler = MessageClicked;
			if (handler != null) handler(playerId, nickname);
		}

		protected virtual void OnResizing(bool state)
		{
			var handler = Resizing;
			if (handler != null) handler(state);
		}

		protected virtual void OnViewAreaShrunk()
		{
			var handler = ViewAreaShrunk;
			if (handler != null) handler();
		}

		private void ViewOnMessageClicked(IOnScreenMessage onScreenMessage)
		{
			// The nickname is the text before the first '>': "Bob> hi" gives "Bob". Text with no
			// '>' yields the whole string. Metadata supplies the player id.
			var nickname = onScreenMessage.Text.Split('>')[0];
			OnMessageClicked(onScreenMessage.Metadata, nickname);
		}

		private void ViewOnResizing(bool state)
		{
			OnResizing(state);
		}

		private void ViewOnViewAreaShrunk()
		{
			OnViewAreaShrunk();
		}
	}
}
