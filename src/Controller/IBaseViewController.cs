/*
 * Minimal view controller contract: its view, whether it is on top, and show and close calls.
 */
using Planet.View;

namespace Planet.Controller
{
	public interface IBaseViewController
	{
		#region ViewController

		bool IsOnTop { get; }
		IView View { get; }

		#endregion

		void Close();
		void ShowView();
	}
}
