/*
 * Builds the sound source pool from the injection kernel, passing the values 3 and 10 straight to
 * the GameObjectPool constructor.
 */
using Ninject;
using Planet.Tools.Pool;
using Planet.View.Audio;

namespace Planet.Service.Audio
{
	public class GameObjectPoolFactory : IGameObjectPoolFactory
	{
		private readonly IKernel _kernel;

		public GameObjectPoolFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public GameObjectPool<SoundSourceView> CreateSoundSourcePool()
		{
			return new GameObjectPool<SoundSourceView>(_kernel, 3, 10);
		}
	}
}
