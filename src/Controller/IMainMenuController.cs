/*
 * Main menu contract. It raises escape, logout, forced-show and Facebook login events, can show
 * its background or force its view to show, and can force a map join from player info, chunk
 * positions and a tick.
 */
using System;
using System.Collections.Generic;
using Planet.Tools.Map;
using protocol;

namespace Planet.Controller
{
	public interface IMainMenuController : IBaseViewController
	{
		event Action EscapePressed;
		event Action LogoutPressed;
		event Action ShowedViewForcibly;
		event Action LoginAsFacebookPerform;
		event Action ReloginWithFacebookPerform;
		void ShowBackground(bool state = false);
		void ShowViewForcibly();
		void ForceJoinMap(pPlayerInfo mapPosition, List<pChunkPosition> pChunkPositions, long tick);
	}
}
