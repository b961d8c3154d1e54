/*
 * Base class for HUD controllers. It keeps the view it was constructed with, raises its own Ready
 * event when that view reports Ready, and exposes the view's DeadArea rectangle.
 */
using Planet.View;
using Planet.View.Game.HUD;
using UnityEngine;

namespace Planet.Controller.Game.HUD
{
	public abstract class BaseHUDController : BaseViewController, IBaseHUDController
	{
		private readonly IBaseHUDView _view;

		protected BaseHUDController(IViewStack viewStack, IBaseHUDView view) : base(viewStack)
		{
			_view = view;
			view.Ready += BaseHUDViewOnReady;
		}

		public event System.Action Ready;

		public Rect DeadArea
		{
			get { return _view.DeadArea; }
		}

		private void OnReady()
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			var handler = Ready;
			if (handler != null) handler();
		}

		private void BaseHUDViewOnReady()
		{
			OnReady();
		}
	}
}
