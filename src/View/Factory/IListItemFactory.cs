/*
 * Creates list items under a parent transform and lets callers enumerate them. Count and the Put
 * methods act on the items the factory holds: all of them, or a given number from the first or the
 * last end.
 */
using System.Collections.Generic;

using Planet.View.Game.Shared.ListItem;

using UnityEngine;
using Planet.Enums.View;
using Uniject;

namespace Planet.View.Factory
{
    public interface IListItemFactory : IEnumerable<IListItem>
    {
        int Count { get; }

        IListItem CreateListItem(ITransform parent, string name, string text, object value, FontType unity, UIScrollView uiScrollView, bool putToTop = false);

        void PutAll();
        void PutFirst(int count);
        void PutLast(int count);
    }
}
