/*
 * Debug panel view that also accepts five task counts to display.
 */
using Uniject;

namespace Planet.View.Game.DebugPanelView
{
	public interface IDebugPanelView : ITestableComponent, IView
	{
		void Update(int tasksCount, int runAlways, int high, int normal, int belowNormal);
	}
}
