/*
 * Resolves enemy views and player controllers from the injected Ninject kernel, so each call
 * returns whatever that kernel's bindings supply for the requested interface.
 */
using Ninject;
using Planet.View.Entity;

namespace Planet.Controller.Entity
{
	public class EntityFactory : AbstractEntityFactory
	{
		private readonly IKernel _kernel;

		public EntityFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		#region IEntityFactory implementation

		public override IEnemyView CreateEnemy()
		{
			return _kernel.Get<IEnemyView>();
		}

		public override IPlayerController CreatePlayer()
		{
			return _kernel.Get<IPlayerController>();
		}

		#endregion
	}
}
