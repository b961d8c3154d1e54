/*
 * Creates tool buttons by resolving them from the kernel and initialising them with the NGUI
 * atlas. It can also reinitialise an existing button in place with new content.
 */
using Ninject;
using Planet.Model.Atlas;
using Planet.Model.Map.Item;
using Planet.View.Shared.ToolButton;
using Uniject;

namespace Planet.View.Factory {
	public class ToolButtonFactory : IToolButtonFactory {
		private readonly IKernel _kernel;
		private readonly IAtlasResources _atlasResources;

		public ToolButtonFactory(IKernel kernel, IAtlasResources atlasResources) {
			_kernel = kernel;
			_atlasResources = atlasResources;
		}

		public IToolButton CreateToolButton(ITransform parent, string name, ItemStack itemStack, UIScrollView uiScrollView = null, byte count = 0, float alpha = 1f) {
			var toolButton = _kernel.Get<IToolButton>();
			toolButton.Initialize(parent, name, itemStack, _atlasResources.NGUIAtlas, count, alpha, uiScrollView);
			return toolButton;
		}

		/// <summary>
		/// Reinitialises the button under its current parent without passing a scroll view. The
		/// button must be a TestableComponent, or the cast throws InvalidCastException.
		/// </summary>
		public void UpdateToolButton(IToolButton toolButton, string name, ItemStack itemStack, byte count = 0, float alpha = 1) {
			toolButton.Initialize(((TestableComponent)toolButton).Obj.Transform.Parent, name, itemStack, _atlasResources.NGUIAtlas, count, alpha);
		}
	}
}
