/*
 * EnemyView shows another networked player. Init places the enemy and applies its skin. MoveTo
 * queues the positions it receives while the enemy is visible, and Update interpolates toward them
 * one at a time, raising LocationChanged whenever the block cell changes. The visibility checker's
 * events toggle whether interpolation runs, and CheckVisibility enables the view based on the map
 * chunklet. EntityView is the shared base: it holds the model entity, switches it on and off, and
 * provides collision-resolving movement and a default Update that eases toward NextPosition.
 */
namespace Planet.View.Entity
{
    using System;
    using System.Collections.Generic;

    using Planet.Controller;
    using Planet.Enums;
    using Planet.Model;
    using Planet.Model.Atlas;
    using Planet.Model.Entity;
    using Planet.Model.Map;
    using Planet.Model.Network.Multiplayer;
    using Planet.Model.Options;
    using Planet.Service.Skin;
    using Planet.Tools;
    using Planet.Tools.Map;

    using UnityEngine;

    using Uniject;
    using Uniject.Impl;

    using Color = UnityEngine.Color;
    using Object = UnityEngine.Object;
    using Quaternion = UnityEngine.Quaternion;
    using Renderer = UnityEngine.Renderer;
    using Time = UnityEngine.Time;
    using Vector3 = UnityEngine.Vector3;


    public class EnemyView : EntityView, IEnemyView
    {
        #region Consts

        /// <summary>
        /// These state names are passed straight to Animator.Play, so they must match states in the
        /// animator controller.
        /// </summary>
        private const string Dig = "Dig";

        private const string DigLoop = "DigLoop";

        private const string Idle = "Idle";

        private const string Walk = "Walk";

        #endregion

        #region Fields

        /// <summary>
        /// This field is static, so it is shared by every enemy, and each Init overwrites it with
        /// the reciprocal of the protocol's minimum move interval. An interval of 0.1 s gives 10,
        /// so one interpolation step completes in 0.1 s.
        /// </summary>
        private static float _minTimeBetweenMoveActionInverted;

        /// <summary>
        /// MoveTo sets this when it queues a position, and Update does nothing while it is false.
        /// </summary>
        private bool _isMoving;

        #endregion

        [Specify("Model/player")]
        private readonly UnityEngine.Animator _animator;

        [Specify("")]
        private readonly Renderer[] _modelRenderers;

        [Specify("Name")]
        private readonly UILabel _nickName;

        [Specify("Model/player/player")]
        private readonly EnemyVisibilityChecker _visibilityChecker;

        private readonly ISetupProtocolSettings _protocolSettings;

        private readonly ISkinService _skinService;

        private readonly IAtlasResources _atlasResources;

        /// <summary>
        /// True when the current target has been reached and Update may take the next queued
        /// position.
        /// </summary>
        private bool _needNextMovePosition = true;

        /// <summary>
        /// MoveTo enqueues, Update dequeues, and the invisibility handler clears the queue, each
        /// inside a lock on the queue itself.
        /// </summary>
        private volatile Queue<Vector3> _positionsQueue = new Queue<Vector3>();

        /// <summary>
        /// Positions within 0.05 of this on every axis are dropped instead of being queued.
        /// </summary>
        private Vector3 _lastReceivedPosition;

        private readonly IEnemy _enemy;
        /// <summary>
        /// The last block cell reported through LocationChanged.
        /// </summary>
        private Vector3i _lastBlockPosition;
        /// <summary>
        /// Time.time when interpolation toward the current NextPosition began.
        /// </summary>
        private float _timeStartedLerping;

        /// <summary>
        /// The visibility handlers subscribed here are removed again in Destroy.
        /// </summary>
        public EnemyView([Resource("Prefabs/Enemy", ScenePath = "Enemies")] TestableGameObject obj, IEnemy enemy,
            ISetupProtocolSettings protocolSettings, ITimeController timeController, ISkinService skinService, IAtlasResources atlasResources) : base(obj, enemy, timeController)
        {
            _enemy = enemy;
            _protocolSettings = protocolSettings;
            _skinService = skinService;
            _atlasResources = atlasResources;

            _visibilityChecker.Visible += OnVisibilityCheckerOnVisible;
            _visibilityChecker.Invisible += OnVisibilityCheckerOnInvisible;
        }

        public event Action<IEnemyView, Vector3i> LocationChanged;

        /// <summary>
        /// Setting the transform, NextPosition and _lastReceivedPosition to the same point leaves
        /// no movement pending. The view is then disabled, so it only appears once CheckVisibility
        /// enables it.
        /// </summary>
        public void Init(EnemyInfo info)
        {
            SetSkin(info.SkinId);

            var pos = info.MpPosition.Position;
            Obj.Transform.Position = pos;
            NextPosition = pos;
            _lastReceivedPosition = pos;

            Obj.Transform.Rotation = Quaternion.Euler(info.MpPosition.Rotation);

            _nickName.text = info.Name;
            Obj.name = "Enemy " + info.Name;

            _enemy.Initialize(info);
            _enemy.Rotation = info.MpPosition.Rotation;
            _lastBlockPosition = _enemy.Position3I;

            _minTimeBetweenMoveActionInverted = 1f / _protocolSettings.MinTimeBetweenMoveActionInSeconds;

            Disable();
            IsInitialize = true;
        }

        /// <summary>
        /// The texture is taken from the atlas by the skin pack's key, and skinInfo.Second supplies
        /// the UV offset. Reading Renderer.material gives each renderer its own material instance,
        /// which Destroy later releases.
        /// </summary>
        public void SetSkin(int newSkinId)
        {
            var skinInfo = _skinService.GetSkinPackAndOffsetBySkinId(newSkinId);
            var skinTexture = _atlasResources.GetSkinTextureByName(_skinService.GetSkinPackBySkinId(newSkinId).Key);

            for (var i = 0; i < _modelRenderers.Length; i++)
            {
                _modelRenderers[i].material.mainTexture = skinTexture;
                _modelRenderers[i].material.mainTextureOffset = skinInfo.Second;
            }
        }
        /// <summary>
        /// Click plays a single dig, HoldStart plays the looping dig, and HoldFinish returns to
        /// idle. ChangeWeapon and any other action leave the animation as it is.
        /// </summary>
        public void Action(ActionType action, int weaponId)
        {
            if (Obj.destroyed)
                return;

            switch (action)
            {
                case ActionType.Click:
                    DigAnimation(true);
                    break;
                case ActionType.HoldStart:
                    DigAnimation(false);
                    break;
                case ActionType.HoldFinish:
                    StopAnimation();
                    break;
                case ActionType.ChangeWeapon:
                    break;

            }
        }

        public void DigAnimation(bool once)
        {
            _animator.Play(once ? Dig : DigLoop);
        }

        public void StopAnimation()
        {
            _animator.Play(Idle);
        }

        public void WalkAnimation()
        {
            _animator.Play(Walk);
        }

        /// <summary>
        /// For a visible enemy, new positions are queued for Update to interpolate. Any other case,
        /// or an instant move, teleports the transform, NextPosition and the model together and
        /// checks the block cell immediately. The rotation is stored in every case.
        /// </summary>
        public void MoveTo(Vector3 mpPosition, Vector3 mpRotation, bool isInstant)
        {
            if(Obj.destroyed) 
                return;

            if (_enemy.IsVisible && !isInstant)
            {
                // A position that differs by less than 0.05 on every axis from the last one
                // received is not queued, but the rotation is still handled.
                if (!_lastReceivedPosition.EqualToWithPrecision(mpPosition, 0.05f))
                {
                    lock (_positionsQueue)
                    {
                        _positionsQueue.Enqueue(mpPosition);
                    }
                    _lastReceivedPosition = mpPosition;
                    _isMoving = true;
                }

                // Applies the new rotation; mpRotation is stored only at the end of the method.
                if (_enemy.Rotation != mpRotation)
                {
                    Obj.Transform.Rotation = Quaternion.Euler(mpRotation);
                }
            }
            else
            {
                Obj.Transform.Position = mpPosition;
                NextPosition = mpPosition;
                _enemy.Position = mpPosition;
                CheckPositionChange();
            }

            _enemy.Rotation = mpRotation;
        }

        /// <summary>
        /// The Unity position is converted to a map position and then to a chunklet. The view is
        /// enabled only when that chunklet is flagged NearPlayer.
        /// </summary>
        public void CheckVisibility()
        {
            if (_enemy.Map.GetChunkletData(Chunklet.ToChunkletPosition(Vector3i.Unity2MapPosition(_enemy.Position))).NearPlayer)
                Enable();
            else
                Disable();
        }

        public IEnemy Enemy
        {
            get
            {
                return _enemy;
            }
        }

        /// <summary>
        /// The event handlers are removed first. The per-renderer material instances created by
        /// SetSkin and SetColor are destroyed before the GameObject itself.
        /// </summary>
        public void Destroy()
        {
            _visibilityChecker.Visible -= OnVisibilityCheckerOnVisible;
            _visibilityChecker.Invisible -= OnVisibilityCheckerOnInvisible;

            for (var i = 0; i < _modelRenderers.Length; i++)
            {
                Object.Destroy(_modelRenderers[i].material);
            }

            Obj.Destroy();
            IsInitialize = false;
        }

        public void SetColor(byte lightLevel, Color color)
        {
            // The light level is stored so that callers can read which level the current tint came
            // from.
            LastLightLevel = lightLevel;

            for (var i = 0; i < _modelRenderers.Length; i++)
            {
                _modelRenderers[i].material.color = color;
            }
        }

        public byte LastLightLevel { get; private set; }

        /// <summary>
        /// Pending positions are discarded, so interpolation does not replay stale points later.
        /// _isMoving stays set, and Update then keeps the enemy in idle.
        /// </summary>
        private void OnVisibilityCheckerOnInvisible()
        {
            _enemy.IsVisible = false;
            lock (_positionsQueue)
            {
                _positionsQueue.Clear();
            }
            _nickName.gameObject.SetActive(false);
        }

        private void OnVisibilityCheckerOnVisible()
        {
            _enemy.IsVisible = true;
            // MoveTo does not touch the transform's rotation while the enemy is invisible, so the
            // stored rotation is applied here.
            Obj.Transform.Rotation = Quaternion.Euler(_enemy.Rotation);
            _nickName.gameObject.SetActive(true);
        }

        /// <summary>
        /// This replaces EntityView.Update entirely, so the base's easing by ElapsedPartialTicks
        /// never runs for enemies.
        /// </summary>
        public override void Update()
        {
            if (!_isMoving)
                return;

            if (!_enemy.IsVisible)
            {
                StopAnimation();
                return;
            }

            // The next target is dequeued only after the previous one has been reached, so queued
            // points are visited in order.
            if (_positionsQueue.Count > 0 && _needNextMovePosition)
            {
                _needNextMovePosition = false;
                lock (_positionsQueue)
                {
                    NextPosition = _positionsQueue.Dequeue();
                }

                _timeStartedLerping = Time.time;

            }

            if (!_enemy.Position.EqualToWithPrecision(NextPosition, 0.05f))
            {
                // Lerp starts each frame from the current position, not the starting point, so
                // movement slows as the target nears. With a factor of 10, the step after 0.05 s
                // covers half of the remaining distance. Vector3.Lerp clamps progress to 1, which
                // lands on the target.
                float progress = (Time.time - _timeStartedLerping) * _minTimeBetweenMoveActionInverted;
                var newPos = Vector3.Lerp(_enemy.Position, NextPosition, progress);
                _enemy.SetPositionAndBounds(newPos);
                Obj.Transform.Position = newPos;
                WalkAnimation();
            }
            else
            {
                // The position is snapped exactly onto the target before the next target is
                // allowed. Movement stops only when the queue is empty.
                _needNextMovePosition = true;
                _enemy.SetPositionAndBounds(NextPosition);
                Obj.Transform.Position = NextPosition;
                if (_positionsQueue.Count == 0)
                {
                    _isMoving = false;
                    StopAnimation();
                }
            }
            CheckPositionChange();
        }

        /// <summary>
        /// Passes the old cell, then records the new one, so handlers get the previous cell as the
        /// argument and the current cell from Enemy.Position3I.
        /// </summary>
        private void CheckPositionChange()
        {
            if (_lastBlockPosition != _enemy.Position3I)
            {
                OnLocationChanged(_lastBlockPosition);
                _lastBlockPosition = _enemy.Position3I;
            }
        }

        private void OnLocationChanged(Vector3i lastPosition)
        {
            if(LocationChanged != null)
                LocationChanged(this, lastPosition);
        }
    }

    /// <summary>
    /// A null model throws at construction, so every member below can use _modelEntity without
    /// checking it.
    /// </summary>
    public abstract class EntityView : TestableComponent, IEntityView
    {
        public event Action Jumped;

        public event Action Grounded;

        private readonly IEntity _modelEntity;

        private readonly ITimeController _timeController;

        protected EntityView(TestableGameObject obj, IEntity modelEntity, ITimeController timeController) : base(obj)
        {
            if (modelEntity == null)
                throw new NullReferenceException("Model cannot be null");

            _modelEntity = modelEntity;
            _timeController = timeController;
        }


        /// <summary>
        /// The target the view moves toward. MoveEntity writes it, and the Update methods ease the
        /// model toward it.
        /// </summary>
        public Vector3 NextPosition { get; set; }

        protected virtual void OnJumped()
        {
            Action handler = Jumped;
            if (handler != null) handler();
        }

        protected virtual void OnGrounded()
        {
            Action handler = Grounded;
            if (handler != null) handler();
        }

        #region Interface implementation

        /// <summary>
        /// The model's Enabled flag is always updated, but the GameObject is toggled only when Obj
        /// exists.
        /// </summary>
        public void Disable()
        {
            _modelEntity.Enabled = false;
            if (Obj != null)
                Obj.SetActive(false);
        }

        public void Enable()
        {
            _modelEntity.Enabled = true;
            if (Obj != null)
                Obj.SetActive(true);
        }

        #endregion

        public bool IsInitialize { get; protected set; }

        /// <summary>
        /// x, y and z are the requested displacement, and the prev values keep it so clipping can
        /// be detected afterwards. aabb keeps the box from before the move so that step-up can
        /// retry from the same start.
        /// </summary>
        public virtual void MoveEntity(float x, float y, float z)
        {
            var prevX = x;
            var prevY = y;
            var prevZ = z;
            var aabb = _modelEntity.BoundingBox.Copy();
            var flag = _modelEntity.IsGrounded && _modelEntity.IsSneaking && this is PlayerView;

            // Applies only to a grounded, sneaking PlayerView. Each horizontal component shrinks
            // toward zero in 0.05 steps while the box shifted by it and one unit down collides
            // with nothing, so the player stops at a ledge.
            if (flag)
            {
                while (!MathU.Approximately(x, 0.0f, 0.000001f) && _modelEntity.Map.GetCollidingBoundingBoxes(_modelEntity.BoundingBox.GetOffsetBoundingBox(x, -1.0f, 0.0f)).Count == 0)
                {
                    x = AdjustCoordinate(x, 0.05f);
                    prevX = x;
                }

                while (!MathU.Approximately(z, 0.0f, 0.000001f) && _modelEntity.Map.GetCollidingBoundingBoxes(_modelEntity.BoundingBox.GetOffsetBoundingBox(0.0f, -1.0f, z)).Count == 0)
                {
                    z = AdjustCoordinate(z, 0.05f);
                    prevZ = z;
                }

                while (!MathU.Approximately(x, 0.0f, 0.000001f) && !MathU.Approximately(z, 0.0f, 0.000001f) && _modelEntity.Map.GetCollidingBoundingBoxes(_modelEntity.BoundingBox.GetOffsetBoundingBox(x, -1.0f, z)).Count == 0)
                {
                    x = AdjustCoordinate(x, 0.05f);
                    z = AdjustCoordinate(z, 0.05f);
                    prevX = x;
                    prevZ = z;
                }
            }

            // Every candidate box trims y first, and the box is moved by the result before x and
            // then z are trimmed the same way. Resolving y first settles landing before the
            // horizontal movement is checked.
            var list1 = _modelEntity.Map.GetCollidingBoundingBoxes(_modelEntity.BoundingBox.AddCoord(x, y, z));
            for (var index = 0; index < list1.Count; ++index)
                y = list1[index].CalculateYOffset(_modelEntity.BoundingBox, y);

            _modelEntity.BoundingBox.Offset(0.0f, y, 0.0f);

            for (var index = 0; index < list1.Count; ++index)
                x = list1[index].CalculateXOffset(_modelEntity.BoundingBox, x);

            _modelEntity.BoundingBox.Offset(x, 0.0f, 0.0f);

            for (var index = 0; index < list1.Count; ++index)
                z = list1[index].CalculateZOffset(_modelEntity.BoundingBox, z);

            _modelEntity.BoundingBox.Offset(0.0f, 0.0f, z);

            // Step-up is tried when the entity is grounded, or has just landed because a downward
            // move was clipped, and has a positive StepHeight.
            var flag1 = _modelEntity.IsGrounded || !MathU.Approximately(y, prevY, 0.000001f) && prevY < 0.0f;
            if (_modelEntity.StepHeight > 0.0f && flag1)
            {
                // If a horizontal component was clipped, the move is replayed from the original
                // box: first up by StepHeight, then horizontally with the full requested x and z.
                if (!MathU.Approximately(x, prevX, 0.000001f) || !MathU.Approximately(z, prevZ, 0.000001f))
                {
                    var pX = x;
                    var pY = y;
                    var pZ = z;
                    x = prevX;
                    y = _modelEntity.StepHeight;
                    z = prevZ;
                    var AABB = _modelEntity.BoundingBox.Copy();
                    _modelEntity.BoundingBox.SetBounds(aabb);
                    var list2 = _modelEntity.Map.GetCollidingBoundingBoxes(_modelEntity.BoundingBox.AddCoord(prevX, y, prevZ));

                    for (var index = 0; index < list2.Count; ++index)
                        y = list2[index].CalculateYOffset(_modelEntity.BoundingBox, y);

                    _modelEntity.BoundingBox.Offset(0.0f, y, 0.0f);

                    for (var index = 0; index < list2.Count; ++index)
                        x = list2[index].CalculateXOffset(_modelEntity.BoundingBox, x);

                    _modelEntity.BoundingBox.Offset(x, 0.0f, 0.0f);

                    for (var index = 0; index < list2.Count; ++index)
                        z = list2[index].CalculateZOffset(_modelEntity.BoundingBox, z);

                    _modelEntity.BoundingBox.Offset(0.0f, 0.0f, z);

                    // The step result is kept only if it covers strictly more horizontal distance,
                    // compared as squared lengths. Otherwise the first result and its box are
                    // restored, so a tie keeps the move without the step.
                    if (pX * pX + pZ * pZ >= x * x + z * z)
                    {
                        x = pX;
                        y = pY;
                        z = pZ;
                        _modelEntity.BoundingBox.SetBounds(AABB);
                    }
                }
            }

            // NextPosition is the box's horizontal centre at its bottom face, which is the
            // entity's feet.
            NextPosition = new Vector3((float)((_modelEntity.BoundingBox.MinX + _modelEntity.BoundingBox.MaxX) * 0.5), _modelEntity.BoundingBox.MinY, (float)((_modelEntity.BoundingBox.MinZ + _modelEntity.BoundingBox.MaxZ) * 0.5));
            _modelEntity.IsCollidedHorizontally = !MathU.Approximately(prevX, x, 0.000001f) || !MathU.Approximately(prevZ, z, 0.000001f);
            _modelEntity.IsCollidedVertically = !MathU.Approximately(prevY, y, 0.000001f);
            // Grounded only when a downward move was clipped.
            _modelEntity.IsGrounded = !MathU.Approximately(prevY, y, 0.000001f) && prevY < 0.0f;
            // The motion component is zeroed on each axis that was clipped, so velocity does not
            // keep pushing into the obstacle.
            if (!MathU.Approximately(x, prevX, 0.000001f))
                _modelEntity.Motion = new Vector3(0.0f, _modelEntity.Motion.y, _modelEntity.Motion.z);

            if (!MathU.Approximately(y, prevY, 0.000001f))
                _modelEntity.Motion = new Vector3(_modelEntity.Motion.x, 0.0f, _modelEntity.Motion.z);

            if (!MathU.Approximately(z, prevZ, 0.000001f))
                _modelEntity.Motion = new Vector3(_modelEntity.Motion.x, _modelEntity.Motion.y, 0.0f);
        }

        /// <summary>
        /// Moves the value toward zero by offset and snaps anything in [-offset, offset) to 0. For
        /// example, 0.12 goes to 0.07, then 0.02, then 0.
        /// </summary>
        private static float AdjustCoordinate(float coord, float offset)
        {
            if (coord < offset && coord >= -offset)
                coord = 0f;
            else if (coord > 0f)
                coord -= offset;
            else
                coord += offset;

            return coord;
        }


        /// <summary>
        /// Moves the model the ElapsedPartialTicks fraction of the remaining distance toward
        /// NextPosition, and mirrors the result onto the transform before the base update runs.
        /// </summary>
        public override void Update()
        {
            _modelEntity.Position = _modelEntity.Position + (NextPosition - _modelEntity.Position) * _timeController.ElapsedPartialTicks;
            Obj.Transform.Position = _modelEntity.Position;
            base.Update();
        }
    }
}
