/*
 * Generic factory that creates, clears and enumerates poolable components.
 */
using System.Collections.Generic;

using Planet.Tools.Pool;

using Uniject;

namespace Planet.View.Factory
{
	public interface IPoolableFactory<T> : IEnumerable<T> where T : IPoolable, ITestableComponent
	{
		void ClearItems();

		T CreateItem();
	}
}
