/*
 * Drives the first-person hand model, which shows either a bare hand built by the hand builder or
 * the held item's tool mesh. Whichever mesh is shown, its baked vertex colours are kept in
 * _baseLighting so ChangeLightLevel can rescale them later. Named clips on one Animation component
 * play in loop or once mode. Events raised by the AnimationEventHandler are passed on as this
 * view's own events. The view starts disabled, and the owner turns it on.
 */
using System;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Entity {
	public class PlayerHandView : TestableComponent, IPlayerHandView {
		private const string BuildAnimationStr = "BuildTool";
		private const string DigAnimationStr = "DigTool";
		private const string EatAnimationStr = "EatAnimation";
		private const string WalkAnimationStr = "WalkTool";

		/// <summary>
		/// The constructor dereferences these Specify fields, so they must already be set when its
		/// body runs.
		/// </summary>
		[Specify("ItemGO")]
		private Animation _animation;

		[Specify("ItemGO")]
		private AnimationEventHandler _animationEventHandler;

		[Specify("ItemGO")]
		private GameObject _itemGameObject;

		[Specify("ItemGO/Model")]
		private MeshFilter _modelFilter;

		[Specify("ItemGO/Model")]
		private MeshRenderer _modelRenderer;

		private readonly IAtlasResources _atlasResources;
		private readonly IHandBuilder _handBuilder;
		private readonly IItemBuilder _itemBuilder;
		/// <summary>
		/// Vertex colours of the current mesh as first built. ChangeLightLevel always scales from
		/// these, so repeated light changes do not compound.
		/// </summary>
		private Color32[] _baseLighting;
		private Mesh _emptyHandMesh;
		private ItemStack _itemStack;

		public PlayerHandView([Resource("Prefabs/ItemGO", ScenePath = "UI Root")] TestableGameObject obj, IHandBuilder handBuilder, IAtlasResources atlasResources, IItemBuilder itemBuilder) : base(obj) {
			_atlasResources = atlasResources;
			_itemBuilder = itemBuilder;
			Obj.Transform.LocalScale = new Vector3(240, 240, 240);
			_itemGameObject.transform.localScale = new Vector3(0.62f, 0.62f, 0.62f);
			_itemGameObject.transform.localPosition = new Vector3(1, -0.87f, 1.5f);
			_handBuilder = handBuilder;
			IMeshData meshData = _handBuilder.BuildTool();
			meshData.ToMesh(_emptyHandMesh, _modelRenderer);
			if (_animation != null) {
				_animation[BuildAnimationStr].layer = 1;
			}
			// Setting null goes through SetSkin, which builds the bare-hand mesh and fills
			// _baseLighting before any light change.
			ItemStack = null;
			// Hand animation clips call back through these handlers, which re-raise them as
			// AnimationHitTargetBlock, AnimationEat and AnimationWalk.
			_animationEventHandler.HitTargetBlock += OnAnimationHitTargetBlock;
			_animationEventHandler.Eat += OnAnimationEat;
			_animationEventHandler.Walk += OnAnimationWalk;
			Enabled = false;
		}

		public event Action AnimationEat;
		public event Action AnimationHitTargetBlock;
		public event Action AnimationWalk;

		public bool IsWalk { get; private set; }

		public ItemStack ItemStack {
			get { return _itemStack; }
			// Assigning null shows the bare hand. Any other stack gets a fresh mesh built from its
			// item and durability, drawn with the transparent atlas material.
			set {
				if (value == null) {
					SetSkin();
				} else {
					Item item = value.Item;
					_modelRenderer.sharedMaterial = _atlasResources.TransparentAtlas.Material;
					IMeshData meshData = item.BuildTool(_itemBuilder, (byte)value.ItemDurability);
					var mesh = new Mesh();
					meshData.ToMesh(mesh, _modelRenderer);
					_modelFilter.sharedMesh = mesh;
					// This is stored together with the mesh, so ChangeLightLevel's index over the
					// mesh colours lines up with _baseLighting.
					_baseLighting = mesh.colors32;
				}
				_itemStack = value;
			}
		}

		public void BuildAnimation(bool once) {
			// With once true the clip plays a single pass; with false it repeats until a Stop
			// method switches it to Once.
			_animation[BuildAnimationStr].wrapMode = once ? WrapMode.Once : WrapMode.Loop;
			_animation.Play(BuildAnimationStr);
		}

		/// <summary>
		/// Each vertex becomes grey at its base red value times shadeCoeff, with alpha 255. For
		/// example, base red 200 and coefficient 0.5 give colour (100,100,100,255).
		/// </summary>
		public void ChangeLightLevel(float shadeCoeff) {
			var colors = new Color32[_modelFilter.sharedMesh.colors32.Length];
			for (int i = 0; i < colors.Length; i++) {
				byte s = (byte)(_baseLighting[i].r * shadeCoeff);
				colors[i] = new Color32(s, s, s, 255);
			}
			_modelFilter.sharedMesh.colors32 = colors;
		}

		public void DigAnimation(bool once) {
			_animation[DigAnimationStr].wrapMode = once ? WrapMode.Once : WrapMode.Loop;
			_animation.Play(DigAnimationStr);
		}

		public void EatAnimation(bool once) {
			_animation[EatAnimationStr].wrapMode = once ? WrapMode.Once : WrapMode.Loop;
			_animation.Play(EatAnimationStr);
		}

		/// <summary>
		/// Build, eat and dig are only switched from looping to Once, so they end after their
		/// current pass. Walk is stopped at once.
		/// </summary>
		public void StopAllAnimations() {
			StopBuildAnimation();
			StopEatAnimation();
			StopDigAnimation();
			WalkAnimation(false);
		}

		public void StopBuildAnimation() {
			// Changing a looping clip to Once lets it finish its current cycle instead of cutting
			// it off mid-motion.
			if (_animation[BuildAnimationStr].wrapMode == WrapMode.Loop) {
				_animation[BuildAnimationStr].wrapMode = WrapMode.Once;
			}
		}

		public void StopDigAnimation() {
			if (_animation[DigAnimationStr].wrapMode == WrapMode.Loop) {
				_animation[DigAnimationStr].wrapMode = WrapMode.Once;
			}
		}
		public void StopEatAnimation() {
			if (_animation[EatAnimationStr].wrapMode == WrapMode.Loop) {
				_animation[EatAnimationStr].wrapMode = WrapMode.Once;
			}
		}

		/// <summary>
		/// The bare-hand mesh is rebuilt only while no item is held; a held item's mesh is left as
		/// it is.
		/// </summary>
		public void UpdateSkin() {
			if (ItemStack != null) {
				return;
			}
			SetSkin();
		}

		public void WalkAnimation(bool state) {
			if (state) {
				// CrossFade blends the walk clip in rather than switching to it abruptly.
				_animation.CrossFade(WalkAnimationStr);
			} else {
				_animation.Stop(WalkAnimationStr);
			}
			IsWalk = state;
		}

		private void OnAnimationWalk() {
			if (AnimationWalk != null) {
				AnimationWalk();
			}
		}

		public void OnAnimationEat() {
			if (AnimationEat != null) {
				AnimationEat();
			}
		}

		public void OnAnimationHitTargetBlock() {
			if (AnimationHitTargetBlock != null) {
				AnimationHitTargetBlock();
			}
		}

		/// <summary>
		/// A new Mesh is created on every call, and its colours become the new lighting base.
		/// </summary>
		private void SetSkin() {
			IMeshData meshData = _handBuilder.BuildTool();
			_emptyHandMesh = new Mesh();
			meshData.ToMesh(_emptyHandMesh, _modelRenderer);
			_modelFilter.sharedMesh = _emptyHandMesh;
			_baseLighting = _emptyHandMesh.colors32;
		}
	}
}
