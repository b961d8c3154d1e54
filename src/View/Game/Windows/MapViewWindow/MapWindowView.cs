/*
 * Shows a scrollable, pinch-zoomable map where the user picks a point to teleport to, or goes
 * home. The point can be picked by tapping the map, dragging the pin or typing "x:z". World xz
 * coordinates and pin positions on the map texture are converted in both directions using
 * _mapRatio, _zeroCoordinate and _scaleRatio. _mapRect sets which coordinates are valid, and
 * LastCorrectCoordinates keeps the last valid one, so the pin and the text field snap back to it
 * on bad input. Show subscribes the pinch handlers that Close removes, and Initialize supplies the
 * fallback coordinates used before any valid pick.
 */
using System;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Planet.Tools.NGUIExtensions;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Windows.MapViewWindow
{
    public class MapWindowView : InteractableViewBase, IMapWindowView
    {
        [Specify("Background/BackgroundInner/Buttons/BackButton")]
        private UIButtonAdv _backButton;
        [Specify("Background")]
        private UISprite _background;
        [Specify("Background/BackgroundInner/TopStrip/CloseBtn")]
        private UIButtonAdv _closeButton;
        [Specify("Background/BackgroundInner/CoordinatesInput")]
        private UIInput _coordinatesInput;
        [Specify("Background/BackgroundInner/CoordinatesInputLabel")]
        private UILabel _coordinatesInputLabel;
        [Specify("Background/BackgroundInner/Buttons/HomeButton")]
        private UIButtonAdv _homeButton;
        [Specify("Background/BackgroundInner/Map")]
        private UISprite _mapBackground;
        [Specify("Background/BackgroundInner/Map/Panel")]
        private UIPanel _mapPanel;
        [Specify("Background/BackgroundInner/Map/Panel/Texture/MapPin")]
        private UISprite _mapPin;
        [Specify("Background/BackgroundInner/Map/Panel/Texture/MapPinHidden")]
        private UIWidget _mapPinHidden;
        [Specify("Background/BackgroundInner/Map/Panel")]
        private UIScrollView _mapScrollView;
        [Specify("Background/BackgroundInner/Map/Panel/Texture")]
        private UITexture _mapTexture;
        [Specify("Background/BackgroundInner/Buttons/TeleportButton")]
        private UIButtonAdv _teleportButton;
        [Specify("Background/BackgroundInner/TopStrip/WindowLabel")]
        private UILabel _windowLabel;

        /// <summary>
        /// Panel width taken at construction; Zoom keeps the texture width between this and twice
        /// this.
        /// </summary>
        private readonly int _initialWidth;
        /// <summary>
        /// Size of the valid coordinate area in world units, used to build _mapRect; its x also
        /// sets _mapRatio.
        /// </summary>
        private readonly Vector2 _mapSize = new Vector2(715, 636);
        private readonly Vector3 _mapCenter;
        /// <summary>
        /// World units per source texture pixel: _mapSize.x divided by the texture's own pixel
        /// width.
        /// </summary>
        private readonly float _mapRatio;
        /// <summary>
        /// World bounds a point must fall in to become LastCorrectCoordinates; z is stored negated
        /// to match the map's y, and Show may widen it.
        /// </summary>
        private Rect _mapRect;
        /// <summary>
        /// Displayed texture width over source texture width; Zoom recomputes it.
        /// </summary>
        private float _scaleRatio;
        /// <summary>
        /// Only these characters can be typed into the coordinates field;
        /// CoordinatesInputOnValidate checks against them.
        /// </summary>
        private readonly char[] _validationSymbols = { ':', ' ', '-', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        /// <summary>
        /// Source texture position that world (0, 0) maps to: a pin's local position is (world /
        /// _mapRatio + this) * _scaleRatio.
        /// </summary>
        private readonly Vector3 _zeroCoordinate = new Vector2(-86, -258);

        public MapWindowView(
            [Resource("Prefabs/View/Game/Windows/MapWindow", ScenePath = "UI Root/Shared")]TestableGameObject obj,
            IUIRootInheritor uiRoot)
            : base(obj)
        {
            _background.SetUnifiedAnchor(uiRoot.Transform);

            // The texture is stretched to the panel width, so at first _scaleRatio is the panel
            // width over the texture's pixel width.
            _initialWidth = _mapTexture.width = (int) _mapPanel.width;
            _scaleRatio = (float) _initialWidth / _mapTexture.mainTexture.width;
            _mapRatio = _mapSize.x / _mapTexture.mainTexture.width;
            _mapPin.cachedTransform.localPosition = _zeroCoordinate * _scaleRatio;

            // The rect is _mapSize in size and is shifted by the world position of
            // _zeroCoordinate. With _mapRatio 1, halfMapSize is (358, 318), temp is (-86, -258),
            // offsetX is -272 and offsetY is -576, so x runs from -272 to 443 and y from -576 to
            // 60.
            Vector2 halfMapSize = new Vector2(MathU.CeilToInt(_mapSize.x * 0.5f), MathU.CeilToInt(_mapSize.y * 0.5f));
            Vector3 temp = _zeroCoordinate * _mapRatio;
            int offsetX = -MathU.CeilToInt(halfMapSize.x - MathU.Abs(temp.x));
            int offsetY = MathU.CeilToInt(temp.y - MathU.Abs(halfMapSize.y));
            _mapRect = new Rect
            {
                xMin = offsetX,
                yMin = offsetY,
                xMax = _mapSize.x + offsetX,
                yMax = _mapSize.y + offsetY
            };

            _coordinatesInput.onValidate += CoordinatesInputOnValidate;
            EventDelegate.Add(_coordinatesInput.onSubmit, CoordinatesInputOnSubmit);

            UIEventListener.Get(_mapTexture.gameObject).onClick += go => MapOnClick();
            UIEventListener.Get(_mapBackground.gameObject).onClick += go => MapOnClick();
            // Each drag event reads the pin's position back into the text field.
            UIEventListener.Get(_mapPin.gameObject).onDrag += (go, delta) => MapPinOnDrag();

            _backButton.Clicked += BackButtonOnClicked;
            _closeButton.Clicked += CloseButtonOnClicked;
            _teleportButton.Clicked += TeleportButtonOnClicked;
            _homeButton.Clicked += HomeButtonOnClicked;

            // World position of the map texture at construction; SetPinPosition scrolls so that
            // the pin lands here.
            _mapCenter = _mapTexture.cachedTransform.position;
        }

        public event Action<Vector2i> TeleportButtonClick; // xz coords

        public event Action HomeButtonClick;

        protected override void UpdateLocalization()
        {
            _windowLabel.text = LangResources.Common.Map;
            _backButton.Text = LangResources.Windows.Back;
            _teleportButton.Text = LangResources.Common.Teleport;
            _coordinatesInputLabel.text = LangResources.Messages.TeleportEditCoordinates;
        }

        #region IMapWindowView Members

        /// <summary>
        /// Last coordinates that passed the _mapRect test, with x in X and z in Y; input that fails
        /// snaps back to this. An X of int.MinValue stops CoordinatesInputOnSubmit from restoring
        /// it.
        /// </summary>
        public Vector3i LastCorrectCoordinates { get; private set; }

        public override void Close()
        {
            // Removes the subscriptions that Show adds.
            FingerGesturesWrapper.PinchMove -= FingerGesturesOnPinchMove;
            FingerGesturesWrapper.PinchBegin -= FingerGesturesOnPinchBegin;
            FingerGesturesWrapper.PinchEnd -= FingerGesturesOnPinchEnd;

            base.Close();
        }

        public void Initialize(Vector3i lastMapPosition)
        {
            LastCorrectCoordinates = lastMapPosition;
        }

        public void Show(Vector2i position, string teleportButtonText) // xz coords
        {
            FingerGesturesWrapper.PinchMove += FingerGesturesOnPinchMove;
            FingerGesturesWrapper.PinchBegin += FingerGesturesOnPinchBegin;
            FingerGesturesWrapper.PinchEnd += FingerGesturesOnPinchEnd;

            // Negates z to match the map's y, then, if the position lies on or past an edge, moves
            // that edge one unit beyond it so the position passes the rect check. Example: with
            // xMax 443 and X 500, xMax becomes 501.
            var position2 = new Vector2i(position.X, -position.Z);

            if (position2.X <= _mapRect.xMin)
                _mapRect.xMin = position2.X - 1;
            else if (position2.X >= _mapRect.xMax)
                _mapRect.xMax = position2.X + 1;
            
            if (position2.Z <= _mapRect.yMin)
                _mapRect.yMin = position2.Z - 1;
            else if (position2.Z >= _mapRect.yMax)
                _mapRect.yMax = position2.Z + 1;

            SetPinPosition(new Vector3i(position.X, position.Z, 0));
            // Places the hidden marker at the shown position, using the same mapping as
            // SetPinSpritePosition, so that Zoom can keep it aligned.
            _mapPinHidden.cachedTransform.localPosition = (((Vector3)new Vector3i(position.X, position.Z, 0)/ _mapRatio) + _zeroCoordinate) * _scaleRatio;

            _teleportButton.Text = teleportButtonText;
        }

        #endregion

        #region Event handlers

        private void BackButtonOnClicked()
        {
            OnEscapePressed();
        }

        private void CloseButtonOnClicked()
        {
            OnEscapePressed();
        }

        /// <summary>
        /// NGUI's onValidate hook: returning '\0' rejects the typed character, and returning the
        /// character accepts it.
        /// </summary>
        private char CoordinatesInputOnValidate(string text, int charIndex, char addedChar)
        {
            if (_validationSymbols == null)
                return '\0';

            foreach (char validationSymbol in _validationSymbols)
            {
                if (Equals(validationSymbol, addedChar))
                    return addedChar;
            }

            return '\0';
        }

        #region FingerGestures event handlers

        private void FingerGesturesOnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
        {
            // While two fingers pinch, the pin can't be dragged and the map can't scroll, so only
            // Zoom moves things.
            _mapPin.collider.enabled = false;
            _mapScrollView.enabled = false;
        }

        private void FingerGesturesOnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
        {
            _mapPin.collider.enabled = true;
            _mapScrollView.enabled = true;
            _mapScrollView.UpdateScrollbars(true);
        }

        private void FingerGesturesOnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
        {
            Zoom(delta);
            _mapScrollView.UpdatePosition();
        }

        #endregion

        private void HomeButtonOnClicked()
        {
            OnHomeButtonClick();

            Close();
        }

        private void MapOnClick()
        {
            // Moves the pin to the touch point in world space, then reads its coordinates back; a
            // point outside _mapRect sends the pin back to LastCorrectCoordinates.
            _mapPin.cachedTransform.position = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
            UpdateCoordinatesInput();
        }

        private void MapPinOnDrag()
        {
            UpdateCoordinatesInput();
        }

        private void TeleportButtonOnClicked()
        {
            int x, z;
            // Teleports only when the text parses and equals the last valid coordinates, that is,
            // when the pin already shows the typed point. Otherwise the press acts as a submit:
            // the pin moves to the typed point, or the field resets to the last valid one, and a
            // second press teleports.
            if (ParseCoordinates(_coordinatesInput.value, out x, out z) && LastCorrectCoordinates.X == x && LastCorrectCoordinates.Y == z)
            {
                OnTeleportButtonClick(new Vector2i(x, z));

                Close();
            }
            else
            {
                CoordinatesInputOnSubmit();
            }
        }

        protected virtual void OnHomeButtonClick()
        {
            var handler = HomeButtonClick;
            if (handler != null) handler();
        }

        protected virtual void OnTeleportButtonClick(Vector2i obj)
        {
            var handler = TeleportButtonClick;
            if (handler != null) handler(obj);
        }

        private void CoordinatesInputOnSubmit()
        {
            int x, z;

            if (ParseCoordinates(_coordinatesInput.value, out x, out z))
            {
                SetPinPosition(new Vector3i(x, z, 0));
            }
            else if (LastCorrectCoordinates.X != int.MinValue)
            {
                SetPinPosition(LastCorrectCoordinates);
            }
        }

        #endregion

        #region Helpers

        private bool ParseCoordinates(string coordsString, out int parsedCoordX, out int parsedCoordZ)
        {
            // Splits on space or colon and needs exactly two integers: "10:-5" gives 10 and -5,
            // while "10: 5" splits into three parts and fails.
            parsedCoordX = parsedCoordZ = 0;

            string[] coords = coordsString.Trim().Split(new[] { ' ', ':' });
            return coords.Length == 2 && int.TryParse(coords[0], out parsedCoordX) && int.TryParse(coords[1], out parsedCoordZ);
        }

        private bool SetCoordinatesInputValue(Vector3i position)
        {
            bool containsPoint;

            // Uses the same z negation as Show. Outside the rect, the field shows
            // LastCorrectCoordinates instead and false is returned; inside, the position becomes
            // the new LastCorrectCoordinates.
            if (!_mapRect.Contains(new Vector3(position.X, -position.Y)))
            {
                position = LastCorrectCoordinates;
                containsPoint = false;
            }
            else
            {
                containsPoint = true;
                LastCorrectCoordinates = position;
            }

            _coordinatesInput.value = string.Format("{0}:{1}", position.X.FloorToInt(), position.Y.FloorToInt());

            return containsPoint;
        }

        private void SetPinPosition(Vector3i position)
        {
            SetCoordinatesInputValue(position);
            // Uses LastCorrectCoordinates, not the argument, so an out-of-range position leaves
            // the pin where it was.
            SetPinSpritePosition(LastCorrectCoordinates);

            // Scrolls the map by the pin's distance from _mapCenter, then keeps the content within
            // the panel bounds.
            Vector3 offset = _mapCenter - _mapPin.cachedTransform.position;
            _mapScrollView.MoveAbsolute(offset);
            _mapScrollView.UpdatePosition();
            _mapScrollView.RestrictWithinBounds(true);
        }

        private void SetPinSpritePosition(Vector3i position)
        {
            _mapPin.cachedTransform.localPosition = (((Vector3) position/_mapRatio) + _zeroCoordinate)*_scaleRatio;
        }

        private void UpdateCoordinatesInput()
        {
            // Inverse of SetPinSpritePosition: local position divided by _scaleRatio, minus
            // _zeroCoordinate, times _mapRatio.
            var position = (Vector3i) ((_mapPin.cachedTransform.localPosition / _scaleRatio - _zeroCoordinate) * _mapRatio);

            if (!SetCoordinatesInputValue(position))
            {
                SetPinSpritePosition(LastCorrectCoordinates);
            }
        }

        private void Zoom(float value)
        {
            // The pinch delta is doubled and added to the texture width, then clamped to between
            // one and two times _initialWidth. Example: with _initialWidth 500 and width 950, a
            // delta of 40 gives 1030, which is clamped to 1000.
            value *= 2;
            // Both markers are saved as fractions of the texture size before resizing and scaled
            // back afterwards, so they stay on the same map spot.
            Vector2 pinLocalPosition = new Vector2(_mapPin.cachedTransform.localPosition.x / _mapTexture.width,
                _mapPin.cachedTransform.localPosition.y / _mapTexture.height);
            Vector2 mapPinHiddenLocalPosition = new Vector2(_mapPinHidden.cachedTransform.localPosition.x / _mapTexture.width,
                _mapPinHidden.cachedTransform.localPosition.y / _mapTexture.height);
            _mapTexture.width += (int)value;
            
            if (_mapTexture.width > _initialWidth * 2)
            {
                _mapTexture.width = _initialWidth*2;
            }
            else if(_mapTexture.width < _initialWidth)
            {
                _mapTexture.width = _initialWidth;
            }

            _scaleRatio = (float)_mapTexture.width / _mapTexture.mainTexture.width;
            _mapPin.cachedTransform.localPosition = new Vector2(_mapTexture.width * pinLocalPosition.x, _mapTexture.height * pinLocalPosition.y);
            _mapPinHidden.cachedTransform.localPosition = new Vector2(_mapTexture.width*mapPinHiddenLocalPosition.x, _mapTexture.height*mapPinHiddenLocalPosition.y);
        }

        #endregion
    }
}
