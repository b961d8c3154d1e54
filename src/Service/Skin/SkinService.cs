namespace Planet.Service.Skin
{
    using System.Collections.Generic;
    using System.Linq;

    using Model.Atlas;
    using Model.Store;

    using protocol;

    using Tools;

    using UnityEngine;

    /// <summary>
    /// Sorts the exchange items into skin packs and the skins of each pack (by ParentId) and loads
    /// the packs' atlases; a pack's atlas is named by its key. Where two skins share an id, the
    /// first one given wins the lookups by id.
    /// </summary>
    public class SkinService : ISkinService
    {
        private readonly IAtlasResources _atlasResources;
        private readonly Dictionary<int, IExchangeStoreItem> _skinsById = new Dictionary<int, IExchangeStoreItem>();

        public SkinService(IAtlasResources atlasResources)
        {
            _atlasResources = atlasResources;
            Skins = new Dictionary<int, List<IExchangeStoreItem>>();
            SkinsPacks = new Dictionary<int, IExchangeStoreItem>();
        }

        public Dictionary<int, List<IExchangeStoreItem>> Skins { get; private set; }

        public Dictionary<int, IExchangeStoreItem> SkinsPacks { get; private set; }

        public IExchangeStoreItem GetSkinById(int value)
        {
            IExchangeStoreItem skin;
            _skinsById.TryGetValue(value, out skin);
            return skin;
        }

        /// <summary>
        /// Null when the skin or its pack is unknown, as before Initialize.
        /// </summary>
        public Couple<Texture2D, Vector2> GetSkinPackAndOffsetBySkinId(int skinId)
        {
            IExchangeStoreItem skinPack = GetSkinPackBySkinId(skinId);
            if (skinPack == null)
                return null;
            return new Couple<Texture2D, Vector2>(_atlasResources.GetSkinTextureByName(skinPack.Key),
                _atlasResources.GetSkinTextureRect(GetSkinById(skinId).Key, skinPack.Key));
        }

        /// <summary>
        /// Null when the skin or its pack is unknown, as before Initialize.
        /// </summary>
        public IExchangeStoreItem GetSkinPackBySkinId(int skinId)
        {
            IExchangeStoreItem skin = GetSkinById(skinId);
            IExchangeStoreItem skinPack = null;
            if (skin != null)
                SkinsPacks.TryGetValue(skin.ParentId, out skinPack);
            return skinPack;
        }

        public void Initialize(List<IExchangeStoreItem> exchangeStoreItems)
        {
            Skins.Clear();
            SkinsPacks.Clear();
            _skinsById.Clear();
            foreach (IExchangeStoreItem skinPack in exchangeStoreItems.Where(i => i.Type == ExchangeType.SkinPack))
            {
                SkinsPacks[skinPack.Id] = skinPack;
                Skins[skinPack.Id] = new List<IExchangeStoreItem>();
            }
            foreach (IExchangeStoreItem skin in exchangeStoreItems.Where(i => i.Type == ExchangeType.Skin))
            {
                if (!Skins.ContainsKey(skin.ParentId))
                    Skins[skin.ParentId] = new List<IExchangeStoreItem>();
                Skins[skin.ParentId].Add(skin);
                if (!_skinsById.ContainsKey(skin.Id))
                    _skinsById[skin.Id] = skin;
            }
            _atlasResources.LoadAtlases(SkinsPacks.Values.Select(p => p.Key).Distinct().ToList());
        }

        /// <summary>
        /// An empty list for a pack with no skins.
        /// </summary>
        public List<IExchangeStoreItem> GetSkinsBySkinPackId(int skinPackId)
        {
            List<IExchangeStoreItem> skins;
            return Skins.TryGetValue(skinPackId, out skins) ? skins : new List<IExchangeStoreItem>();
        }
    }
}
