// Stand-in for Uniject (a customised variant): late-bound factories, bound by LateBoundModule. See README.md.
using Ninject;

namespace Uniject
{
    /// <summary>Builds a T from the kernel when asked, not when the holder is built.</summary>
    public interface IFactory<out T>
    {
        T Create();
    }

    /// <summary>The <see cref="IFactory{T}"/> that LateBoundModule binds: each Create is a kernel.Get&lt;T&gt;().</summary>
    internal class KernelFactory<T> : IFactory<T>
    {
        private readonly IKernel _kernel;

        public KernelFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public T Create()
        {
            return _kernel.Get<T>();
        }
    }
}
