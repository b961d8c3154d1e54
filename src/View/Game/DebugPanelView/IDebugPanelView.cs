namespace Planet.View.Game.DebugPanelView
{
	internal interface IDebugPanelView : IView
	{
		/// <summary>
		/// Writes task counts in the given order as one line of text.
		/// </summary>
		void Update(int tasksCount, int runAlways, int high, int normal, int belowNormal);
	}
}
