/*
 * Hands out list items from a pool of IListItem objects resolved through the kernel, initialising
 * each one as it is taken. It also returns items to the pool in bulk, from the front, or from the
 * back. Enumerating the factory walks the same pool.
 */
using System.Collections;
using System.Collections.Generic;
using Ninject;
using Planet.Enums.View;
using Planet.Tools.Pool;
using Planet.View.Game.Shared.ListItem;
using Uniject;

namespace Planet.View.Factory {
	public class ListItemFactory : IListItemFactory {
		private readonly GameObjectPool<IListItem> _listItemPool;

		public ListItemFactory(IKernel kernel) {
			// The pool is created with the arguments 5 and 40.
			_listItemPool = new GameObjectPool<IListItem>(kernel, 5, 40);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return _listItemPool.GetEnumerator();
		}

		public int Count {
			get { return _listItemPool.Count; }
		}

		/// <summary>
		/// With putToTop the item comes from the pool's GetTop, otherwise from Get. Either way it
		/// is fully reinitialised, so a reused item shows only the new name, text, value and font.
		/// </summary>
		public IListItem CreateListItem(ITransform parent, string name, string text, object value, FontType fontType, UIScrollView uiScrollView, bool putToTop = false) {
			IListItem listItem;
			if (putToTop) {
				IListItem existingListItem = _listItemPool.GetTop();
				listItem = existingListItem;
			} else {
				listItem = _listItemPool.Get();
			}
			listItem.Initialize(parent, name, text, value, fontType, uiScrollView);
			return listItem;
		}

		public IEnumerator<IListItem> GetEnumerator() {
			return _listItemPool.GetEnumerator();
		}

		public void PutAll() {
			_listItemPool.PutAll();
		}

		public void PutFirst(int count) {
			_listItemPool.PutFirst(count);
		}

		public void PutLast(int count) {
			_listItemPool.PutLast(count);
		}
	}
}
