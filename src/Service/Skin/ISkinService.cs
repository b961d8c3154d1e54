/*
 * Indexes exchange store items as skins after Initialize receives the full item list. Skins maps
 * an int to lists of items, and SkinsPacks maps an int to single items. Lookups go from skin id to
 * item, to pack, or to pack texture.
 */
namespace Planet.Service.Skin
{
    using System.Collections.Generic;

    using Model.Store;

    using Tools;

    using UnityEngine;

    public interface ISkinService
    {
        Dictionary<int, List<IExchangeStoreItem>> Skins { get; }

        Dictionary<int, IExchangeStoreItem> SkinsPacks { get; }

        IExchangeStoreItem GetSkinById(int value);

        /// <summary>
        /// Returns a Couple pairing a Texture2D with a Vector2 offset for the given skin id.
        /// </summary>
        Couple<Texture2D, Vector2> GetSkinPackAndOffsetBySkinId(int skinId);

        IExchangeStoreItem GetSkinPackBySkinId(int skinId);

        void Initialize(List<IExchangeStoreItem> exchangeStoreItems);

        List<IExchangeStoreItem> GetSkinsBySkinPackId(int skinPackId);
    }

}
