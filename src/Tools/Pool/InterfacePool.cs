namespace Planet.Tools.Pool
{
    using System.Collections.Generic;

    using Ninject;

    /// <summary>
    /// A pool of plain objects resolved from the kernel by interface. Not thread-safe: callers
    /// lock it. Up to the capacity of returned objects wait for reuse; the rest are dropped.
    /// </summary>
    public class InterfacePool<T> where T : class
    {
        private readonly IKernel _kernel;
        private readonly Stack<T> _free = new Stack<T>();
        private uint _maxCount;

        /// <summary>
        /// Builds initialCount objects up front.
        /// </summary>
        public InterfacePool(IKernel kernel, uint initialCount = 0, uint maxCount = uint.MaxValue)
        {
            _kernel = kernel;
            _maxCount = maxCount;
            for (var i = 0; i < initialCount; i++)
            {
                _free.Push(_kernel.Get<T>());
            }
        }

        public T Get()
        {
            return _free.Count > 0 ? _free.Pop() : _kernel.Get<T>();
        }

        public void Put(T item)
        {
            if (_free.Count < _maxCount)
            {
                _free.Push(item);
            }
        }

        /// <summary>
        /// Sets the capacity, dropping waiting objects beyond it.
        /// </summary>
        public void Resize(uint newCapacity)
        {
            _maxCount = newCapacity;
            while (_free.Count > _maxCount)
            {
                _free.Pop();
            }
        }
    }
}
