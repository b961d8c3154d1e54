/*
 * Account view controller contract: it logs in, optionally as an automatic guest, processes a
 * successful connection, and raises escape, quit and remote logout events.
 */
using System;

namespace Planet.Controller.Account
{
	public interface IAccountController : IBaseViewController, IInteractableBaseViewController
	{
		event Action EscapePressed;
		event Action QuitGame;
		event Action RemoteLogout;

		void Login(bool isGuestAutoLogin = false);
		void ProcessConnectionSuccessful();
	}
}
