/*
 * Options screen controller: Show takes an in-game flag, and Closed carries a bool.
 */
using System;

namespace Planet.Controller.MainMenu.Options {
	public interface IOptionsController : IBaseViewController, IInteractableBaseViewController {
		event Action<bool> Closed;
		void Show(bool inGame);
	}
}
