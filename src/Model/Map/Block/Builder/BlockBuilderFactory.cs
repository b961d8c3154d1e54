/*
 * Hands out mesh builders by resolving interfaces from the Ninject kernel, one method per builder
 * kind, and returns each result as IBlockBuilder. Whether a call returns a fresh or a shared
 * instance, and which class backs each interface, depends on the kernel's bindings.
 */
using Ninject;

namespace Planet.Model.Map.Block.Builder
{
    public class BlockBuilderFactory : IBlockBuilderFactory
    {
        private readonly IKernel _kernel;

        /// <summary>
        /// Ninject throws ActivationException when an interface has no usable binding, so every
        /// interface requested below needs one configured.
        /// </summary>
        public BlockBuilderFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public IBlockBuilder CreateSimpleBlockBuilder()
        {
            // Resolves the base interface itself, so its binding alone decides which plain cube
            // builder is used.
            return _kernel.Get<IBlockBuilder>();
        }

        public IBlockBuilder CreateDoorBlockBuilder()
        {
            return _kernel.Get<IDoorBuilder>();
        }

        public IBlockBuilder CreateLogBlockBuilder()
        {
            return _kernel.Get<ILogBuilder>();
        }

        public IBlockBuilder CreateTrapBlockBuilder()
        {
            return _kernel.Get<ITrapDoorBuilder>();
        }

        public IBlockBuilder CreateCrossBuilder()
        {
            return _kernel.Get<ICrossBuilder>();
        }

        public IBlockBuilder CreateFenceGateBuilder()
        {
            return _kernel.Get<IFenceGateBuilder>();
        }

        public IBlockBuilder CreateTorchBuilder()
        {
            return _kernel.Get<ITorchBuilder>();
        }

        public IBlockBuilder CreateFenceBuilder()
        {
            return _kernel.Get<IFenceBuilder>();
        }

        public IBlockBuilder CreateAsymmetricBuilder()
        {
            return _kernel.Get<IAsymmetricBlockBuilder>();
        }

        public IBlockBuilder CreateGridBuilder()
        {
            return _kernel.Get<IGridBuilder>();
        }

        public IBlockBuilder CreateDirectionalBlockBuilder()
        {
            return _kernel.Get<IDirectionalBlockBuilder>();
        }

        public IBlockBuilder CreateStairsBlockBuilder()
        {
            return _kernel.Get<IStairsBuilder>();
        }
    }
}
