/*
 * Creates skin player icons by resolving a new ISkinPlayerIcon from the kernel on each call, then
 * initialising it with the skin, draggable camera and parent.
 */
using Ninject;
using Planet.Enums;
using Planet.View.Shared.PlayerIcon.SkinPlayerIcon;
using Uniject;

namespace Planet.View.Factory.PlayerIconFactory {
	class PlayerIconFactory : IPlayerIconFactory {
		private readonly IKernel _kernel;
		public PlayerIconFactory(IKernel kernel) {
			_kernel = kernel;
		}

		public ISkinPlayerIcon CreateSkinPlayerIcon(Skin skin, UIDraggableCamera uiDraggableCamera, ITransform parent) {
			var icon = _kernel.Get<ISkinPlayerIcon>();
			icon.Initialize(skin, uiDraggableCamera, parent);
			return icon;
		}
	}
}
