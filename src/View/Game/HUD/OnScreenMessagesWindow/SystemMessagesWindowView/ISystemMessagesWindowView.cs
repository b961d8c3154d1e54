using Uniject;

namespace Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView
{
	/// <summary>
    /// Создавался как часть чата, но потом выяснилось что задачи очень разные. Не стал объединять.
    /// </summary>
	interface ISystemMessagesWindowView : ITestableComponent, IBaseHUDView, IOnScreenMessagesWindowViewBase
	{
		/// <summary>
		/// Messages stay on screen for showTimeInSecs seconds.
		/// </summary>
		void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot);
	}
}
