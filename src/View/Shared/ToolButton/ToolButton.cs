/*
 * Draws an item-stack button. The icon is either shaded atlas quads arranged as a cube or a
 * two-tier stair block, or a single flat quad, and a count label appears for stacks above one. The
 * constructor caches the original height and positions of the side and top sprites. Each
 * Initialize call recomputes the geometry from those cached values, so a button can be
 * reinitialized with another item without drift. Clicks on the background play a click sound and
 * raise Clicked with the button itself, Blink flashes the background through delayed actions, and
 * Selected toggles the frame sprite.
 */
using System;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.ToolButton
{
    public class ToolButton : RuntimeInstantiatedItem, IToolButton
    {
        /// <summary>
        /// Declared with new, so it hides the inherited Clicked; ButtonOnClick raises only this
        /// one, passing the button itself as the argument.
        /// </summary>
        public new event Action<IToolButton> Clicked;
        public const int Size = 62;

        private readonly IBlockSet _blockSet;
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IAudioController _audioController;

        /// <summary>
        /// Prefab layout of the side and top sprites, captured in the constructor before any
        /// Initialize moves them; the cube and stair layouts always offset from these values rather
        /// than from the current ones.
        /// </summary>
        private readonly Vector3 _leftLocalPosition;
        private readonly Vector3 _rightLocalPosition;
        /// <summary>
        /// The left sprite's original pixel height, used as the full side height s in the offset
        /// and height formulas.
        /// </summary>
        private readonly int _scaleY;
        private readonly Vector3 _topLocalPosition;
        [Specify("BackgroundSprite")]
        private UISprite _backgroundSprite;
        /// <summary>
        /// Bound to the same object as the background sprite, so the drag component sits on the
        /// clickable area; Initialize either points it at a scroll view or destroys it.
        /// </summary>
        [Specify("BackgroundSprite")]		
		private UIDragScrollView _dragScrollView;
        [Specify("CountLabel")]
        private UILabel _countLabel;
        [Specify("IconContainer/FlatIconSprite")]
        private UITexture _flatIconSprite;
        [Specify("FrameSprite")]
        private UISprite _frameSprite;
        [Specify("IconContainer")]
        private Transform _iconContainer;
        [Specify("IconContainer/IconLeftSprite")]
        private UITexture _iconLeftSprite;
        [Specify("IconContainer/IconRightSprite")]
        private UITexture _iconRightSprite;
        [Specify("IconContainer/IconTopSprite")]
        private UITexture _iconTopSprite;
        [Specify("IconContainer/IconTopLeftSprite")]
        private UITexture _iconTopLeftSprite;
        [Specify("IconContainer/IconTopRightSprite")]
        private UITexture _iconTopRightSprite;
        [Specify("IconContainer/IconTopTopSprite")]
        private UITexture _iconTopTopSprite;

        public ToolButton(
            [Resource("Prefabs/View/Shared/ToolButton")]TestableGameObject obj, 
            IBlockSet blockSet,
            IDelayedStartLauncher delayedStartLauncher,
            IAudioController audioController)
            : base(obj)
        {
            _blockSet = blockSet;
            _delayedStartLauncher = delayedStartLauncher;
            _audioController = audioController;

            _scaleY = _iconLeftSprite.height;
            _leftLocalPosition = _iconLeftSprite.transform.localPosition;
            _rightLocalPosition = _iconRightSprite.transform.localPosition;
            _topLocalPosition = _iconTopSprite.transform.localPosition;

            // The listener is attached to the background sprite's object, so only that area
            // triggers ButtonOnClick.
            UIEventListener.Get(_backgroundSprite.gameObject).onClick += go => ButtonOnClick();
        }

        /// <summary>
        /// Write-only. 0 or 1 hides the label, and anything higher shows the number, e.g. 5 shows
        /// "5".
        /// </summary>
        private byte Count
        {
            set
            {
                if (value <= 1)
                {
                    _countLabel.enabled = false;
                }
                else
                {
                    SetCountLabelText(value.ToString());
                }
            }
        }

        public ItemStack ItemStack { get; private set; }

        public bool Selected
        {
            get { return _frameSprite.enabled; }
            set { _frameSprite.enabled = value; }
        }

        public Vector2 Scale
        {
            get { return _backgroundSprite.GetVector2Scale(); }
            // Scales uniformly from value.x alone. The factor is the wanted width over the
            // background width, and it multiplies the current scale. With a background 62 wide, 31
            // gives 0.5, and setting 31 again halves the scale again.
            set
            {
                var scaleX = value.x/_backgroundSprite.width;

                Obj.Transform.LocalScale *= scaleX;
            }
        }

        /// <summary>
        /// The base Initialize runs first, then the count is clamped to 99 (150 shows "99"), the
        /// icon layout is chosen from the block type, and drag scrolling is bound or dropped.
        /// </summary>
        public void Initialize(ITransform parent, string name, ItemStack itemStack, IAtlas atlas, byte count,
            float alpha, UIScrollView uiScrollView = null)
        {
            Initialize(parent, name);

            if (count > 99)
            {
                count = 99;
            }

            ItemStack = itemStack;
            Count = count;
            // Cube and Stairs get shaded 3D icons and every other block type gets the flat icon.
            // Each branch sets the enabled state of all seven icon sprites, so a reused button
            // shows nothing left from its previous item.
            switch (itemStack.Item.BlockType)
            {
                case BlockType.Cube:
                    Initialize3D(itemStack, atlas, alpha);
                    break;
                case BlockType.Stairs:
                    InitializeStairs(itemStack, atlas, alpha);
                    break;
                default:
                    InitializePlane(itemStack, atlas, alpha);
                    break;
            }

            // Without a scroll view the drag component is removed, so drags on the button are not
            // forwarded anywhere.
            if (uiScrollView == null)
            {
                UnityEngine.Object.Destroy(_dragScrollView);
            }
            else
            {
                _dragScrollView.scrollView = uiScrollView;
            }
        }

        private void ButtonOnClick()
        {
            _audioController.PlayButtonClick();
            OnClicked();
        }

        private void OnClicked()
        {
            if (Clicked != null) Clicked(this);
        }

        /// <summary>
        /// Cancels the launcher's pending actions first so overlapping blinks do not interleave. It
        /// then goes transparent now, white at 100, transparent at 200 and white at 300 launcher
        /// units, ending fully visible.
        /// </summary>
        public void Blink()
        {
            _delayedStartLauncher.StopAll();
            _backgroundSprite.color = new Color(1, 1, 1, 0);

            _delayedStartLauncher.PerformAction(() => { _backgroundSprite.color = Color.white; }, 100, true);
            _delayedStartLauncher.PerformAction(() => { _backgroundSprite.color = new Color(1, 1, 1, 0); }, 200, true);
            _delayedStartLauncher.PerformAction(() => { _backgroundSprite.color = Color.white; }, 300, true);
        }

        /// <summary>
        /// Builds a half-height cube from the Left, Right and Top sprites and a second tier from
        /// TopLeft, TopRight and TopTop, which keep their prefab positions. The Front, Left and Top
        /// faces go to the left, right and top sprites with greys 0.78, 0.63 and 1.0, so the top
        /// reads brightest.
        /// </summary>
        private void InitializeStairs(ItemStack itemStack, IAtlas atlas, float alpha)
        {
            _flatIconSprite.enabled = false;

            var itemDurability = (byte) itemStack.ItemDurability;
            var iconUvRect = itemStack.Item.GetPreviewFace(CubeFace.Front, itemDurability);
            var iconColor = new Color(0.78f, 0.78f, 0.78f, alpha);

            _iconLeftSprite.enabled = true;
            _iconLeftSprite.material = atlas.Material;
            _iconLeftSprite.uvRect = iconUvRect;
            _iconLeftSprite.color = iconColor;

            _iconTopLeftSprite.enabled = true;
            _iconTopLeftSprite.material = atlas.Material;
            _iconTopLeftSprite.uvRect = iconUvRect;
            _iconTopLeftSprite.color = iconColor;

            iconUvRect = itemStack.Item.GetPreviewFace(CubeFace.Left, itemDurability);
            iconColor = new Color(0.63f, 0.63f, 0.63f, alpha);

            _iconRightSprite.enabled = true;
            _iconRightSprite.material = atlas.Material;
            _iconRightSprite.uvRect = iconUvRect;
            _iconRightSprite.color = iconColor;

            _iconTopRightSprite.enabled = true;
            _iconTopRightSprite.material = atlas.Material;
            _iconTopRightSprite.uvRect = iconUvRect;
            _iconTopRightSprite.color = iconColor;

            iconUvRect = itemStack.Item.GetPreviewFace(CubeFace.Top, itemDurability);
            iconColor = new Color(1f, 1f, 1f, alpha);

            _iconTopSprite.enabled = true;
            _iconTopSprite.material = atlas.Material;
            _iconTopSprite.uvRect = iconUvRect;
            _iconTopSprite.color = iconColor;

            _iconTopTopSprite.enabled = true;
            _iconTopTopSprite.material = atlas.Material;
            _iconTopTopSprite.uvRect = iconUvRect;
            _iconTopTopSprite.color = iconColor;

            // Uses a fixed half height. With s = 40, each side sprite moves 10 against its up axis
            // and becomes 20 high, and the top sprite moves 20 along its forward axis. Taking the
            // magnitude makes both side offsets positive whatever the sign inside.
            const float localScaleYFactor = 0.5f;
            _iconLeftSprite.transform.localPosition = _leftLocalPosition - _iconLeftSprite.transform.up *
                                                      new Vector3(0, -(1 - localScaleYFactor)*_scaleY/2, 0).magnitude;
            _iconRightSprite.transform.localPosition = _rightLocalPosition - _iconRightSprite.transform.up *
                                                       new Vector3(0, (1 - localScaleYFactor)*_scaleY/2, 0).magnitude;
            _iconTopSprite.transform.localPosition = _topLocalPosition + _iconTopSprite.transform.forward *
                                                     new Vector3(0, (1 - localScaleYFactor)*_scaleY, 0).magnitude;
            _iconLeftSprite.height = (int) (_scaleY*localScaleYFactor);
            _iconRightSprite.height = (int) (_scaleY*localScaleYFactor);
        }

        /// <summary>
        /// Draws a single-tier cube: the stair-only sprites are hidden, and the height factor comes
        /// from the block set entry for the item's id.
        /// </summary>
        private void Initialize3D(ItemStack itemStack, IAtlas atlas, float alpha)
        {
            _flatIconSprite.enabled = false;
            _iconTopLeftSprite.enabled = false;
            _iconTopRightSprite.enabled = false;
            _iconTopTopSprite.enabled = false;

            var itemDurability = (byte) itemStack.ItemDurability;
            _iconLeftSprite.enabled = true;
            _iconLeftSprite.material = atlas.Material;
            _iconLeftSprite.uvRect = itemStack.Item.GetPreviewFace(CubeFace.Front, itemDurability);
            _iconLeftSprite.color = new Color(0.78f, 0.78f, 0.78f, alpha);

            _iconRightSprite.enabled = true;
            _iconRightSprite.material = atlas.Material;
            _iconRightSprite.uvRect = itemStack.Item.GetPreviewFace(CubeFace.Left, itemDurability);
            _iconRightSprite.color = new Color(0.63f, 0.63f, 0.63f, alpha);

            _iconTopSprite.enabled = true;
            _iconTopSprite.material = atlas.Material;
            _iconTopSprite.uvRect = itemStack.Item.GetPreviewFace(CubeFace.Top, itemDurability);
            _iconTopSprite.color = new Color(1, 1, 1, alpha);

            // A factor of 1 leaves the prefab layout unchanged, with zero offsets and full height
            // s. With f = 0.25 and s = 40, the sides move 15 and become 10 high, and the top moves
            // 30.
            var localScaleYFactor = _blockSet[(int) itemStack.Item.Id].IconLocalYScale;
            _iconLeftSprite.transform.localPosition = _leftLocalPosition - _iconLeftSprite.transform.up *
                                                      new Vector3(0, -(1 - localScaleYFactor)*_scaleY/2, 0).magnitude;
            _iconRightSprite.transform.localPosition = _rightLocalPosition - _iconRightSprite.transform.up *
                                                       new Vector3(0, (1 - localScaleYFactor)*_scaleY/2, 0).magnitude;
            _iconTopSprite.transform.localPosition = _topLocalPosition + _iconTopSprite.transform.forward *
                                                     new Vector3(0, (1 - localScaleYFactor)*_scaleY, 0).magnitude;
            _iconLeftSprite.height = (int) (_scaleY*localScaleYFactor);
            _iconRightSprite.height = (int) (_scaleY*localScaleYFactor);
        }

        /// <summary>
        /// Hides all six cube sprites and shows the front face on the flat texture; transparency is
        /// set through the widget alpha instead of a tinted color.
        /// </summary>
        private void InitializePlane(ItemStack itemStack, IAtlas atlas, float alpha)
        {
            _iconLeftSprite.enabled = false;
            _iconRightSprite.enabled = false;
            _iconTopSprite.enabled = false;
            _iconTopLeftSprite.enabled = false;
            _iconTopRightSprite.enabled = false;
            _iconTopTopSprite.enabled = false;

            _flatIconSprite.enabled = true;
            _flatIconSprite.material = atlas.Material;
            _flatIconSprite.uvRect = itemStack.Item.GetPreviewFace(CubeFace.Front, (byte) itemStack.ItemDurability);

            _flatIconSprite.alpha = alpha;
        }

        private void SetCountLabelText(string text)
        {
            _countLabel.text = text;
            if (!_countLabel.enabled)
            {
                _countLabel.enabled = true;
            }
        }
    }
}
