/*
 * Poolable list entry that holds display text and a value read back by type. It is initialized
 * under a parent, placed before or after another item, and raises Clicked with itself.
 */
using System;

using Planet.Enums.View;
using Planet.Tools.Pool;

using Uniject;

namespace Planet.View.Game.Shared.ListItem
{
    public interface IListItem : ITestableComponent, IPoolable
    {
        event Action<IListItem> Clicked;

        string Text { get; }

        T GetValue<T>();
        void Initialize(ITransform parent, string name, string text, object value, FontType fontType, UIScrollView uiScrollView);

        void SetAfter(IListItem lastItem);
        void SetBefore(IListItem lastItem);
    }
}
