/*
 * Creates the background, main menu, account and controls views by resolving their interfaces from
 * the Ninject kernel, so the kernel's bindings decide the concrete type and its lifetime. The
 * first two creators are virtual and can be overridden.
 */
using Ninject;
using Planet.Controller;
using Planet.View.AccountView;
using Planet.View.Game.HUD.Controls;
using Planet.View.MainMenu.MainMenuView;
using Planet.View.Shared.ToolButton;

namespace Planet.View
{
	public class ViewFactory : IViewFactory
	{
		private readonly IKernel _kernel;

		public ViewFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public virtual IBackgroundView CreateBackgroundView()
		{
			return _kernel.Get<IBackgroundView>();
		}

		public virtual IMainMenuView CreateMainMenuView()
		{
			return _kernel.Get<IMainMenuView>();
		}

		public IAccountView CreateAccountView()
		{
			return _kernel.Get<IAccountView>();
		}

		public IControlsView CreateControlsView()
		{
			return _kernel.Get<IControlsView>();
		}
	}
}
