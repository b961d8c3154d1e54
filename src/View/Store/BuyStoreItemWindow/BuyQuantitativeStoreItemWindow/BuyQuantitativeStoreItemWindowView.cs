/*
 * Runs a purchase dialog in which the player picks how many units of an exchange item to buy,
 * between a minimum and a maximum. Show stores the bounds and the unit cost, then opens the base
 * dialog. Typing, the Less and More labels, and losing focus all keep the input text within those
 * bounds. SetAmountAndPrice writes the chosen amount back to the input and puts the total cost in
 * the inherited price label. On close, the Closed event receives the button result and the amount
 * parsed from the input.
 */
using System;
using Planet.Enums.View;
using Planet.Model.Store;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow
{
    internal class BuyQuantitativeStoreItemWindowView : BuyStoreItemWindowView, IBuyQuantitativeStoreItemWindowView
    {
        [Specify("InnerBackground/TextInput")]
        private UIInput _input;
        [Specify("InnerBackground/TextInput/Less")]
        private UILabel _lessLabel;
        [Specify("InnerBackground/TextInput/More")]
        private UILabel _moreLabel;
        /// <summary>
        /// Inclusive bounds for the amount, set by Show. Every adjustment path clamps against them.
        /// </summary>
        private int _maxValue;
        private int _minValue;
        /// <summary>
        /// Unit cost, multiplied by the amount to give the displayed total.
        /// </summary>
        private long _price;

        public BuyQuantitativeStoreItemWindowView([Resource("Prefabs/View/Store/BuyQuantitativeStoreItemWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj, IUIRootInheritor inheritor) :
            base(obj, inheritor)
        {
            // The Less and More labels act as decrement and increment buttons.
            UIEventListener.Get(_lessLabel.gameObject).onClick += delegate { LessLabelOnClick(); };
            UIEventListener.Get(_moreLabel.gameObject).onClick += delegate { MoreLabelOnClick(); };
            EventDelegate.Add(_input.onChange, InputOnChange);
            UIEventListener.Get(_input.gameObject).onSelect += OnSelect;
        }

        #region IBuyQuantitativeStoreItemWindowView Members

        public event Action<WindowButtonType, int> Closed;

        /// <summary>
        /// The bounds and price are stored before the input is filled, because setting the input
        /// value can run InputOnChange, which reads them. The base Show then sets the price label
        /// to the item's own price string.
        /// </summary>
        public void Show(IExchangeStoreItem exchangeStoreItem, int minValue, int maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
            _price = exchangeStoreItem.Cost;
            _input.value = minValue.ToString();
            Show(exchangeStoreItem);
        }

        #endregion

        #region Override

        /// <summary>
        /// Reads the amount straight from the input text when the dialog closes, whatever button
        /// closed it.
        /// </summary>
        protected override void OnClosed(WindowButtonType result)
        {
            int amount = GetInputValue();
            Action<WindowButtonType, int> handler = Closed;
            if (handler != null)
            {
                handler(result, amount);
            }
        }

        #endregion

        /// <summary>
        /// Text that is not a valid integer, including an empty string, counts as 1, not as the
        /// minimum.
        /// </summary>
        private int GetInputValue()
        {
            int amount;
            if (!Int32.TryParse(_input.value, out amount))
            {
                amount = 1;
            }
            return amount;
        }

        private void InputOnChange()
        {
            // An empty field is left alone so the player can clear it while typing. OnSelect
            // refills it when focus is lost.
            if (String.IsNullOrEmpty(_input.value))
            {
                return;
            }
            int amount = GetInputValue();
            // Example: with bounds 1..10, typing "25" becomes 10 and typing "0" becomes 1.
            if (amount > _maxValue)
            {
                amount = _maxValue;
            }
            else if (amount < _minValue)
            {
                amount = _minValue;
            }
            SetAmountAndPrice(amount);
            // Shows the clamped amount as the placeholder text as well.
            _input.defaultText = amount.ToString();
        }

        private void LessLabelOnClick()
        {
            int amount = GetInputValue();
            // Steps down by one only while above the minimum, so the amount never drops below it.
            if (amount > _minValue)
            {
                SetAmountAndPrice(--amount);
            }
        }

        private void MoreLabelOnClick()
        {
            int amount = GetInputValue();
            // Steps up by one only while below the maximum.
            if (amount < _maxValue)
            {
                SetAmountAndPrice(++amount);
            }
        }

        private void OnSelect(UnityEngine.GameObject go, bool state)
        {
            // Only losing focus matters here; gaining focus returns at once.
            if (state)
            {
                return;
            }
            if (String.IsNullOrEmpty(_input.value))
            {
                _input.value = _minValue.ToString();
            }
        }

        private void SetAmountAndPrice(int amount)
        {
            _input.value = amount.ToString();
            // Total cost is amount times unit cost, computed as a long. For example, 3 units at 50
            // gives "150".
            _priceLabel.text = (amount * _price).ToString();
        }
    }
}
