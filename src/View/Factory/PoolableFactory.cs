/*
 * Generic factory for poolable components. It takes items from a GameObjectPool built with the
 * arguments 0 and 40, returns all of them with ClearItems, and enumerates the pool. The pool is
 * protected so subclasses can use it directly.
 */
using System.Collections;
using System.Collections.Generic;
using Ninject;
using Planet.Tools.Pool;
using Uniject;

namespace Planet.View.Factory {
	public class PoolableFactory<T> : IPoolableFactory<T>  where T : ITestableComponent, IPoolable {
		protected readonly GameObjectPool<T> ItemPool;

		public PoolableFactory(IKernel kernel) {
			ItemPool = new GameObjectPool<T>(kernel, 0, 40);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public void ClearItems() {
			ItemPool.PutAll();
		}

		/// <summary>
		/// Items come from the pool, so a previously cleared item may be handed out again with its
		/// old state until the caller reinitialises it.
		/// </summary>
		public T CreateItem() {
			return ItemPool.Get();
		}

		public IEnumerator<T> GetEnumerator() {
			return ItemPool.GetEnumerator();
		}
	}
}
