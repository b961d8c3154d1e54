/*
 * Poolable skin entry that extends the player icon. It is bound to a store item, a skin pack
 * texture and an offset, and carries width, selection and purchased flags.
 */
using Planet.Model.Map.Item;
using Planet.Model.Store;
using Planet.Tools.Pool;
using Planet.View.Shared.PlayerIcon;
using Uniject;
using UnityEngine;

namespace Planet.View.Store.SkinList.SkinListItem
{
	public interface ISkinListItem : ITestableComponent, IPoolable, IPlayerIcon
    {
		IExchangeStoreItem Model { get; }
        int Width { get; }

        void Initialize(ITransform parent, Texture2D skinPackTexture, Vector2 offset, IExchangeStoreItem model);

        bool Selected { get; set; }
        bool Purchased { get; set; }
    }
}
