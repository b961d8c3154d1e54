using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Network.Multiplayer;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.Service.EnemyPool
{
    /// <summary>
    /// Сервис для работы с пулом врагов (сетевых игроков)
    /// <para>Сеть фиксит странности в работе сервиса, если планируется использование без сети - добавить обработчики в методе <see cref="Subscribe"/></para>
    /// </summary>
    public class EnemyPoolService : TestableComponent, IDisposable, IEnemyPoolService
    {
        #region Fields

        /// <summary>
        /// Keyed by the server player id, cast from EnemyInfo.Id; holds at most one view per id
        /// because a repeated join replaces the old view.
        /// </summary>
        private readonly Dictionary<int, IEnemyView> _enemyPool;
        /// <summary>
        /// Index of the same views by chunklet, so a light change in one chunklet touches only the
        /// enemies in it. A key is removed once its list empties, so a key with no list entries
        /// never stays.
        /// </summary>
        private readonly Dictionary<Vector3i, List<IEnemyView>> _enemiesInChunklets;
        private readonly AbstractEntityFactory _entityFactory;
        private readonly IEnvironmentController _environmentController;
        private readonly IThreadController _threadController;
        private readonly IProcessEventService _processEventService;

        private bool _isSubscribed;

        #endregion

        #region Events

        /// <summary>
        /// Событие, возникающее при добавлении/удалении врага в пул
        /// </summary>
        public event Action<Dictionary<int, IEnemyView>> EnemyPoolChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Банальный флаг, нужный для того, чтобы переключаться между режимами работы пула врагов. Если значение переменной false, то тогда враги будут просчитывать видимость, если true - нет.
        /// <para>Этой переменной правит метод <see cref="SetInstantMode"/></para>
        /// </summary>
        public bool InstantMode { get; set; }

        #endregion

        /// <summary>
        /// Конструктор. Тут идет инициализация полей, да и все вообщем то
        /// </summary>
        /// <param name="obj">Этот объект содержит в себе видимо указатель на префаб</param>
        /// <param name="entityFactory">Фабрика, производящая на свет сущности. На нее повесили создание врагов</param>
        /// <param name="processEventService">Работа с событиями изменения состояния врагов на сервере</param>
        /// <param name="environmentController">Контроллер окружения, через который вычисляется освещение</param>
        /// <param name="threadController">Контроллер работает с потоками, короче говоря, у нас не по 1'2 ядра, а больше...</param>
        public EnemyPoolService([Resource("Prefabs/Enemies")] TestableGameObject obj, AbstractEntityFactory entityFactory, IProcessEventService processEventService, IEnvironmentController environmentController, IThreadController threadController)
            : base(obj)
        {
            _entityFactory = entityFactory;
            _processEventService = processEventService;
            _environmentController = environmentController;
            _threadController = threadController;
            _enemyPool = new Dictionary<int, IEnemyView>();
            _enemiesInChunklets = new Dictionary<Vector3i, List<IEnemyView>>();
            // Starts in instant mode: moves snap and visibility is not checked until
            // SetInstantMode(true).
            InstantMode = true;
        }

        #region Hanlers

        /// <summary>
        /// Обработчик события изменения уровня освещения
        /// </summary>
        /// <param name="enemyView">Экземпляр вида врага</param>
        private void ChangeEnemyLightLevel(IEnemyView enemyView)
        {
            // Views not yet initialised have no position to sample light from.
            if (!enemyView.IsInitialize)
                return;
            byte lightLevel = _environmentController.GetAlphaBlockLightLevel(enemyView.Enemy.Position3I);
            // 255 is skipped, as is an unchanged level, so SetColor runs only on a real change.
            if (lightLevel == 255
                || lightLevel == enemyView.LastLightLevel)
                return;
            enemyView.SetColor(lightLevel, _environmentController.LightLevelToColor(lightLevel));
        }

        /// <summary>
        /// Обработчик события атаки разного рода врагом
        /// </summary>
        /// <param name="id">Идентификатор врага</param>
        /// <param name="actionType">Тип действия (все описано внутри перечисления, см <see cref="ActionType"/></param>
        /// <param name="weaponId">Идентификатор инструмента</param>
        private void OnEnemyActioned(int id, ActionType actionType, int weaponId)
        {
            IEnemyView enemy;
            _enemyPool.TryGetValue(id, out enemy);
            // Actions are dropped entirely in instant mode, and for ids not in the pool.
            if (InstantMode || ReferenceEquals(enemy, null))
                return;
            // Network events can arrive off the main thread, so the view is touched only through a
            // main-thread task.
            _threadController.AddTaskToMainThread(() => enemy.Action(actionType, weaponId), false, TaskType.Default);
        }

        /// <summary>
        /// Обработчик события соединения врага
        /// </summary>
        /// <param name="enemyInfo">Информация о враге</param>
        private void OnEnemyJoined(EnemyInfo enemyInfo)
        {
            // The new view is built and initialised before any old one with the same id is
            // removed, so its position is known for the chunklet key.
            IEnemyView enemyView = _entityFactory.CreateEnemy();
            enemyView.Init(enemyInfo);

            // A duplicate join destroys the old view and clears it from both indexes first;
            // otherwise the old view would stay in its chunklet list and leak.
            if (_enemyPool.ContainsKey((int) enemyInfo.Id))
                OnEnemyRemoved((int) enemyInfo.Id);

            Vector3i chunkletKey = Chunklet.ToChunkletPosition(enemyView.Enemy.Position3I);

            if (_enemiesInChunklets.ContainsKey(chunkletKey))
                _enemiesInChunklets[chunkletKey].Add(enemyView);
            else
                _enemiesInChunklets.Add(chunkletKey, new List<IEnemyView> {enemyView});

            _enemyPool[(int) enemyInfo.Id] = enemyView;
            // Subscribed once per view; a replaced view is destroyed, not unsubscribed, by
            // OnEnemyRemoved.
            _enemyPool[(int) enemyInfo.Id].LocationChanged += EnemyViewOnLocationChanged;
            // Colour the new figure straight away instead of waiting for the next light update of
            // its chunklet.
            ChangeEnemyLightLevel(enemyView);

            if (!InstantMode)
                enemyView.CheckVisibility();

            OnEnemyPoolChanged();
        }

        /// <summary>
        /// Методы, который будет обрабатывать событие смены местоположения врага в чанке
        /// </summary>
        /// <param name="enemyView">Экземпляр объект, отображающий врага</param>
        /// <param name="lastPosition">Позиция на карте, из которой мы удалились</param>
        private void EnemyViewOnLocationChanged(IEnemyView enemyView, Vector3i lastPosition)
        {
            // Light is refreshed on every move, even inside the same chunklet, since the level
            // varies per block.
            ChangeEnemyLightLevel(enemyView);
            Vector3i lastChunkletPosition = Chunklet.ToChunkletPosition(lastPosition);
            Vector3i newChunkletPosition = Chunklet.ToChunkletPosition(enemyView.Enemy.Position3I);
            // Nothing to re-index when the chunklet is unchanged, or when the view was never
            // indexed under the old key (for example after ClearEnemyPool).
            if (newChunkletPosition == lastChunkletPosition
                || !_enemiesInChunklets.ContainsKey(lastChunkletPosition) || !_enemiesInChunklets[lastChunkletPosition].Contains(enemyView))
                return;
            if (!InstantMode)
                enemyView.CheckVisibility();
            // Move between lists; the old key is dropped when empty so the index never keeps empty
            // lists.
            _enemiesInChunklets[lastChunkletPosition].Remove(enemyView);
            if (_enemiesInChunklets[lastChunkletPosition].Count == 0)
                _enemiesInChunklets.Remove(lastChunkletPosition);
            if (_enemiesInChunklets.ContainsKey(newChunkletPosition))
                _enemiesInChunklets[newChunkletPosition].Add(enemyView);
            else
                _enemiesInChunklets.Add(newChunkletPosition, new List<IEnemyView> {enemyView});
        }

        /// <summary>
        /// Обработчик события движения врага
        /// </summary>
        /// <param name="id">Идентификатор врага</param>
        /// <param name="pMapPosition">Пакет карты позиции</param>
        /// <param name="isInstant">Переместить врага мгновенно</param>
        private void OnEnemyMoved(int id, pMapPosition pMapPosition, bool isInstant)
        {
            IEnemyView enemy;
            _enemyPool.TryGetValue(id, out enemy);

            if (ReferenceEquals(enemy, null))
                return;
            Vector3 position = Chunk.ToWorldPosition(pMapPosition);
            // Yaw from the packet is scaled into degrees around Y; for example a yaw of 64 gives
            // about 90 degrees.
            Vector3 rotation = new Vector3(0, pMapPosition.yaw * 1.4055399f);
            // InstantMode is read when the task runs, not when it is queued; in instant mode every
            // move snaps.
            _threadController.AddTaskToMainThread(() => enemy.MoveTo(position, rotation, isInstant || InstantMode), false, TaskType.Default);
        }

        /// <summary>
        /// Обработчик события удаления врага с мира
        /// </summary>
        /// <param name="id">Удаление врага по ID</param>
        private void OnEnemyRemoved(int id)
        {
            if (!_enemyPool.ContainsKey(id))
                return;
            // The chunklet key comes from the view's current position, which matches the index
            // only as long as every move went through EnemyViewOnLocationChanged.
            Vector3i key = Chunklet.ToChunkletPosition(_enemyPool[id].Enemy.Position3I);
            if (_enemiesInChunklets.ContainsKey(key) && _enemiesInChunklets[key].Contains(_enemyPool[id]))
            {
                _enemiesInChunklets[key].Remove(_enemyPool[id]);
                if (_enemiesInChunklets[key].Count == 0)
                    _enemiesInChunklets.Remove(key);
            }

            // Destroyed before removal so the view is still reachable; the pool event fires only
            // after both indexes are consistent.
            _enemyPool[id].Destroy();
            _enemyPool.Remove(id);
            OnEnemyPoolChanged();
        }

        /// <summary>
        /// Обработчик события обнволения данных на сервере
        /// </summary>
        /// <param name="playerId">Идентификатор игрока</param>
        /// <param name="armor">Броня</param>
        /// <param name="skin">Скин</param>
        private void OnPlayerUpdatedEvent(int playerId, pArmor armor = null, int skin = 1)
        {
            // Updates for unknown ids are ignored; only the skin is applied, armor is not used
            // here.
            if (!_enemyPool.ContainsKey(playerId))
                return;
            _enemyPool[playerId].SetSkin(skin);
        }

        #endregion

        /// <summary>
        /// Переключение режима работы пула врагов
        /// </summary>
        /// <param name="enable">true - враги просчитывают видимость, false - враги отключаются</param>
        public void SetInstantMode(bool enable)
        {
            // The flag is the inverse of the argument: enable=true turns instant mode off and
            // makes each enemy check its visibility; false disables every view.
            InstantMode = !enable;
            if (enable)
                foreach (KeyValuePair<int, IEnemyView> pair in _enemyPool)
                    pair.Value.CheckVisibility();
            else
                foreach (KeyValuePair<int, IEnemyView> pair in _enemyPool)
                    pair.Value.Disable();
        }

        /// <summary>
        /// Проиграть анимацию постройки блока у врага
        /// </summary>
        /// <param name="playerId">Идентификатор игрока онлайна</param>
        public void PlayBuildAnimation(int playerId)
        {
            if (!_enemyPool.ContainsKey(playerId))
                return;
            IEnemyView enemyView = _enemyPool[playerId];
            // A missing id is a no-op.
            enemyView.DigAnimation(true);
        }

        /// <summary>
        /// Получить словарь с врагами
        /// </summary>
        public Dictionary<int, IEnemyView> EnemyPool { get { return _enemyPool; } }

        /// <summary>
        /// Обновить освещение для сущности
        /// </summary>
        /// <param name="chunkletPosition">Позиция чанка, где находится сущность</param>
        public void UpdateEntityLight(Vector3i chunkletPosition)
        {
            // Chunklets with no enemies are skipped cheaply, since empty keys are never kept.
            if (!_enemiesInChunklets.ContainsKey(chunkletPosition))
                return;
            List<IEnemyView> entities = _enemiesInChunklets[chunkletPosition];
            for (int i = 0; i < entities.Count; i++)
                ChangeEnemyLightLevel(entities[i]);
        }

        #region IEnemyPoolService

        /// <summary>
        /// Инициализация сервиса
        /// </summary>
        public void Initialize()
        {
            Subscribe();
        }

        /// <summary>
        /// Высвобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            // Unsubscribe first so no join can arrive between clearing and unsubscribing; this
            // also resets InstantMode to true.
            Unsubscribe();
            ClearEnemyPool();
        }

        /// <summary>
        /// Подключение обработчиков
        /// </summary>
        public void Subscribe()
        {
            // Guard so Initialize and a repeated Subscribe do not attach the handlers twice.
            if (_isSubscribed)
                return;

            _processEventService.EnemyJoined += OnEnemyJoined;
            _processEventService.EnemyRemoved += OnEnemyRemoved;
            _processEventService.EnemyMoved += OnEnemyMoved;
            _processEventService.EnemyActioned += OnEnemyActioned;
            _processEventService.PlayerUpdatedEvent += OnPlayerUpdatedEvent;

            _isSubscribed = true;
        }

        /// <summary>
        /// Отключение обработчиков
        /// </summary>
        private void Unsubscribe()
        {
            _processEventService.EnemyJoined -= OnEnemyJoined;
            _processEventService.EnemyRemoved -= OnEnemyRemoved;
            _processEventService.EnemyMoved -= OnEnemyMoved;
            _processEventService.EnemyActioned -= OnEnemyActioned;
            _processEventService.PlayerUpdatedEvent -= OnPlayerUpdatedEvent;
            _isSubscribed = false;
            InstantMode = true;
        }

        /// <summary>
        /// Очистка пула врагов
        /// </summary>
        public void ClearEnemyPool()
        {
            // Destroy is called while iterating Keys without changing the dictionary; the removal
            // comes after the loop, with Clear.
            foreach (int k in _enemyPool.Keys)
                _enemyPool[k].Destroy();
            _enemyPool.Clear();
            // EnemyPoolChanged is not raised here.
            _enemiesInChunklets.Clear();
        }

        /// <summary>
        /// Вызов события изменения состояния пула врагов
        /// </summary>
        protected virtual void OnEnemyPoolChanged()
        {
            // Copy the delegate to a local so a handler removed in between cannot cause a null
            // call.
            Action<Dictionary<int, IEnemyView>> handler = EnemyPoolChanged;
            if (handler != null)
                handler(_enemyPool);
        }

        #endregion
    }
}
