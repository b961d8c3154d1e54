/*
 * Runs an action after a delay in milliseconds, on the main thread unless inMainThread is false;
 * StopAll stops them.
 */
using System;

namespace Planet.Controller
{
	public interface IDelayedStartLauncher
	{
		void PerformAction(Action action, int milliseconds, bool inMainThread = true);
		void StopAll();
	}
}
