namespace Planet.Tools.Pool
{
    using System.Collections;
    using System.Collections.Generic;

    using Ninject;

    using Uniject;

    /// <summary>
    /// A pool of scene components built by the kernel. The items in use are kept in order (Get
    /// appends, GetTop puts in front); Count and the enumerator cover them only. Up to maxCount
    /// returned items wait for reuse; beyond that a returned item's object is destroyed.
    /// </summary>
    public class GameObjectPool<T> : IEnumerable<T> where T : ITestableComponent, IPoolable
    {
        private readonly IKernel _kernel;
        private readonly int _maxCount;
        private readonly List<T> _inUse = new List<T>();
        private readonly Stack<T> _free = new Stack<T>();

        /// <summary>
        /// Builds initialCount items up front, already put away.
        /// </summary>
        public GameObjectPool(IKernel kernel, int initialCount, int maxCount)
        {
            _kernel = kernel;
            _maxCount = maxCount;
            for (var i = 0; i < initialCount; i++)
            {
                var item = _kernel.Get<T>();
                item.OnPutToPool();
                _free.Push(item);
            }
        }

        public int Count
        {
            get { return _inUse.Count; }
        }

        public T Get()
        {
            var item = Take();
            _inUse.Add(item);
            return item;
        }

        /// <summary>
        /// Like Get, but the item goes to the front of the items in use.
        /// </summary>
        public T GetTop()
        {
            var item = Take();
            _inUse.Insert(0, item);
            return item;
        }

        public void Put(T item)
        {
            _inUse.Remove(item);
            item.OnPutToPool();
            if (_free.Count < _maxCount)
            {
                _free.Push(item);
            }
            else
            {
                item.Obj.Destroy();
            }
        }

        public void PutAll()
        {
            PutFirst(_inUse.Count);
        }

        /// <summary>
        /// Puts away the first count items in use (all of them if fewer).
        /// </summary>
        public void PutFirst(int count)
        {
            for (var i = 0; i < count && _inUse.Count > 0; i++)
            {
                Put(_inUse[0]);
            }
        }

        /// <summary>
        /// Puts away the last count items in use (all of them if fewer).
        /// </summary>
        public void PutLast(int count)
        {
            for (var i = 0; i < count && _inUse.Count > 0; i++)
            {
                Put(_inUse[_inUse.Count - 1]);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _inUse.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private T Take()
        {
            var item = _free.Count > 0 ? _free.Pop() : _kernel.Get<T>();
            item.OnGetFromPool();
            return item;
        }
    }
}
