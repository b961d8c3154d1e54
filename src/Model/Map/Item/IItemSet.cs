/*
 * An item registry that can be enumerated, indexed by id or name, and queried for item ids grouped
 * by category.
 */
using System.Collections;
using System.Collections.Generic;
using Planet.Enums;

namespace Planet.Model.Map.Item
{
    public interface IItemSet : IEnumerable, IEnumerable<Item>
    {
        Item this[int id] { get; }
        Item this[string name] { get; }
        Item[] Items { get; }
        Dictionary<ItemCategory, List<int>> ItemsByCategories { get; }
    }
}
