/*
 * Shows the local player, then enemies sorted by name, in a scroll list that holds at most two
 * pages of MaxVisibleItems rows. When one end is reached, a page is loaded there and a page is
 * dropped from the other end. SetModel rebuilds _playersList and releases all rows; Initialize and
 * Refresh then load rows. After that, the scroll view's top and bottom events, or the scroll bar
 * dragged to an end, page through the list. Clicking a row raises ItemClicked with that player and
 * chunk position, except on the local player's own row, which gets no handler.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;
using Planet.Model.View.Game.Windows.PlayersListWindow;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using System.Linq;

namespace Planet.View.Game.Windows.PlayersListWindowView
{
    public class PlayersListWindowView : InteractableViewBase, IPlayersListWindowView
    {
        private const int MaxVisibleItems = 25; // Maximum visible elements in ListView
        private const int MaxVisibleSetOfItems = 2; // Maximum visible set of elements in ListView

        [Specify("BlockingCollider")]
        private UIWidget _blockingCollider;
        [Specify("Background/CancelButton")]
        private UIButtonAdv _cancelButton;
        [Specify("ScrollView/Container")]
        private GameObject _container;
        [Specify("Background/PlayersInfoLabel")]
        private UILabel _playersInfoLabel;
        [Specify("Background/RefreshButton")]
        private UIButtonAdv _refreshButton;
        [Specify("Background/TeleportInfoLabel")]
        private UILabel _teleportInfoLabel;
        [Specify("ScrollBar")]
        private UIScrollBar _uiScrollBar;
        [Specify("ScrollView")]
        private UIScrollViewAdv _uiScrollView;

        private readonly IListItemFactory _listItemFactory;
        private Shared.ListItem.IListItem _firstItem;
        private Shared.ListItem.IListItem _lastItem;
        private float _lastScrollBarValue;
        private int _playerId;
        private List<Couple<EnemyInfo, Vector2i>> _playersList;
        /// <summary>
        /// Number of the last page loaded at the bottom, counting from 1; when two pages are shown,
        /// the top row is on page _skipCount - 1.
        /// </summary>
        private int _skipCount;

        public PlayersListWindowView(
            [Resource("Prefabs/View/Game/Windows/PlayersListWindow", ScenePath = "UI Root/Game/Windows")]TestableGameObject obj,
            IListItemFactory listItemFactory,
            IUIRootInheritor uiRoot) : base(obj)
        {
            _listItemFactory = listItemFactory;

            _cancelButton.Clicked += CancelButtonOnClicked;
            _refreshButton.Clicked += RefreshButtonOnClicked;

            _uiScrollView.TopReached += UIScrollViewOnTopReached;
            _uiScrollView.BottomReached += UIScrollViewOnBottomReached;

            EventDelegate.Add(_uiScrollBar.onChange, UIScrollBarOnChange);
            _uiScrollBar.onDragFinished += UIScrollBarOnDragFinished;
            _blockingCollider.SetUnifiedAnchor(uiRoot.Transform);
            // A click on the blocking collider, which is anchored to the UI root, cancels like the
            // cancel button.
            UIEventListener.Get(_blockingCollider.gameObject).onClick += go => CancelButtonOnClicked();
        }

        public event Action<Couple<EnemyInfo, Vector2i>> ItemClicked;

        public event Action RefreshButtonClicked;

        #region IPlayersListWindowView Members

        public void Initialize(IPlayersListWindowViewModel model)
        {
            _skipCount = 1;

            SetModel(model);

            AddBottomItems(_playersList.Take(MaxVisibleItems));
            _uiScrollView.UpdatePosition();
        }

        public void Refresh(IPlayersListWindowViewModel model)
        {
            SetModel(model);
            // Clamps _skipCount to the page count, which is count / 25 rounded up but at least 1,
            // then reloads the two pages ending at it. Example: with _skipCount 3 and 60 players
            // it stays 3, skips 25 and loads rows 25 to 59.
            _skipCount = Math.Min(_skipCount, Math.Max(1, (_playersList.Count + MaxVisibleItems - 1) / MaxVisibleItems));

            if (_skipCount > 1)
            {
                AddBottomItems(_playersList.Skip(MaxVisibleItems * (_skipCount - 2)).Take(MaxVisibleItems * MaxVisibleSetOfItems));
            }
            else
            {
                AddBottomItems(_playersList.Take(MaxVisibleItems));
            }
            _uiScrollView.UpdatePosition();
        }

        public void ResetPosition()
        {
            _uiScrollView.ResetPosition();
        }

        #endregion

        public override void Close()
        {
            // Returns all rows to the factory before closing.
            _listItemFactory.PutAll();

            base.Close();
        }

        #region Event handlers

        private void CancelButtonOnClicked()
        {
            OnEscapePressed();
        }

        private void ListItemOnClicked(Shared.ListItem.IListItem item)
        {
            OnItemClicked(item.GetValue<Couple<EnemyInfo, Vector2i>>());
        }

        private void RefreshButtonOnClicked()
        {
            OnRefreshButtonClicked();
        }

        private void UIScrollViewOnBottomReached()
        {
            // Loads the next page if rows remain, then drops rows from the top beyond two pages.
            // Example with 80 players and _skipCount 2: rows 50 to 74 are added, _skipCount
            // becomes 3, and the 25 oldest rows are dropped, leaving 25 to 74.
            int skippedItems = MaxVisibleItems * _skipCount;
            if (skippedItems < _playersList.Count)
            {
                _skipCount++;
                AddBottomItems(_playersList.Skip(skippedItems).Take(MaxVisibleItems));
            }
            if (_listItemFactory.Count > MaxVisibleItems * MaxVisibleSetOfItems)
            {
                _listItemFactory.PutFirst(_listItemFactory.Count - MaxVisibleItems * MaxVisibleSetOfItems);
            }
        }

        private void UIScrollViewOnTopReached()
        {
            // Nothing is above when the top loaded page is the first one.
            if (_skipCount - 2 <= 0)
                return;

            // Drops the bottom page and adds the page before the top one; with _skipCount 3 that
            // is rows 0 to 24. The page is reversed because each row is placed before the previous
            // first row.
            _listItemFactory.PutLast(MaxVisibleItems);

            int skipItems = MaxVisibleItems * (_skipCount - 3);
            _skipCount--;
            AddTopItems(_playersList.Skip(skipItems).Take(MaxVisibleItems).Reverse());
        }

        #endregion

        protected override void UpdateLocalization()
        {
            _teleportInfoLabel.text = LangResources.Messages.TeleportToPlayerInfo;
            _cancelButton.Label.text = LangResources.Windows.Cancel;
            _refreshButton.Text = LangResources.Common.Refresh;
        }

        #region Helpers

        private void AddBottomItems(IEnumerable<Couple<EnemyInfo, Vector2i>> playersList)
        {
            // Each new row is chained after the previous last row, starting from the factory's
            // current last row.
            _lastItem = _listItemFactory.LastOrDefault();
            foreach (var item in playersList)
            {
                var col = _listItemFactory.CreateListItem(new UnityTransform(_container), item.First.Name, item.First.Name, item, FontType.Unity, _uiScrollView, false);
                if (_lastItem != null)
                {
                    col.SetAfter(_lastItem);
                }
                _lastItem = col;
                if(item.First.Id == _playerId)
                    continue;
                col.Clicked += ListItemOnClicked;
            }
            _uiScrollView.StopScroll();
        }

        private void AddTopItems(IEnumerable<Couple<EnemyInfo, Vector2i>> playersList)
        {
            _firstItem = _listItemFactory.First();
            foreach (var item in playersList)
            {
                var col = _listItemFactory.CreateListItem(new UnityTransform(_container), item.First.Name, item.First.Name, item, FontType.Unity, _uiScrollView, true);
                col.SetBefore(_firstItem);
                _firstItem = col;
                if (item.First.Id == _playerId)
                    continue;
                col.Clicked += ListItemOnClicked;
            }
            _uiScrollView.StopScroll();
        }

        private void SetModel(IPlayersListWindowViewModel model)
        {
            _listItemFactory.PutAll();
            var enemies = model.Enemies;
            // The count adds one for the local player.
            _playersInfoLabel.text = string.Format("{0} ({1})", LangResources.Common.Players, enemies.Count + 1);
            _playerId = model.PlayerId;
            // The local player's row comes first, named with a You suffix and given a zero
            // position.
            _playersList = new List<Couple<EnemyInfo, Vector2i>>
            {
                new Couple<EnemyInfo, Vector2i>(
                    new EnemyInfo {SkinId = model.PlayerSkin, Id = _playerId, Name = string.Format("{0} ({1})", model.PlayerName, LangResources.Common.You)}, new Vector2i())
            };

            var enemiesList =
                enemies.Values.OrderBy(t => t.Enemy.Name).ToList();

            for (int i = 0; i < enemiesList.Count; ++i)
            {
                _playersList.Add(new Couple<EnemyInfo, Vector2i>(enemiesList[i].Enemy.Info, enemiesList[i].Enemy.ChunkPosition));
            }

            // All rows were released above, so no last row is kept.
            _lastItem = null;
        }

        private void UIScrollBarOnChange()
        {
            // Keeps the scroll bar value so that the drag-finished handler can tell whether the
            // drag ended at an end.
            _lastScrollBarValue = UIProgressBar.current.value;
        }

        private void UIScrollBarOnDragFinished()
        {
            // A value of 1 (bottom) or 0 (top), within 1e-6, pages the list the same way the
            // scroll view's own end events do.
            if (MathU.Abs(_lastScrollBarValue - 1) < 1e-6f)
            {
                UIScrollViewOnBottomReached();
            }
            else if (MathU.Abs(_lastScrollBarValue) < 1e-6f)
            {
                UIScrollViewOnTopReached();
            }
        }

        private void OnItemClicked(Couple<EnemyInfo, Vector2i> info)
        {
            if (ItemClicked != null)
                ItemClicked(info);
        }

        protected virtual void OnRefreshButtonClicked()
        {
            var handler = RefreshButtonClicked;
            if (handler != null) handler();
        }

        #endregion
    }
}
