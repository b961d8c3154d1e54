using System;
using Planet.Controller;
using UnityEngine;

namespace Planet.Service.Environment
{
    /// <summary>
    /// Сервис солнечного освещения
    /// </summary>
    public class SunLightService : ISunLightService
    {
        #region Fields

        private readonly ITimeController _timeController;

        #endregion

        #region Events

        /// <summary>
        /// Событие, возникающее при смене смещения от солнечного освещения (уровня освещения) 
        /// </summary>
        public event Action LightLevelChanged;

        #endregion

        /// <summary>
        /// Конструктор сервиса солнечного освещения
        /// </summary>
        /// <param name="timeController">Контроллер времени</param>
        public SunLightService(ITimeController timeController)
        {
            _timeController = timeController;
            // Zero is the daytime offset, so light is unchanged until Enable computes the real
            // one.
            CurrentLightLevelOffset = 0;
        }

        #region Methods

        /// <summary>
        /// Включить сервис (подписаться и вычислить освещение)
        /// </summary>
        public void Enable()
        {
            _timeController.Tick += OnTick;
            // Computes the offset once straight away instead of waiting for the first tick.
            OnTick();
        }

        /// <summary>
        /// Выключить сервис (отписаться и обнулить смещение освещения)
        /// </summary>
        public void Disable()
        {
            _timeController.Tick -= OnTick;
            // Resets to daytime light without raising LightLevelChanged.
            CurrentLightLevelOffset = 0;
        }

        #region Handlers

        /// <summary>
        /// Обработчик, который вызывается каждый тик
        /// </summary>
        private void OnTick()
        {
            int offset = GetLightOffset();

            if (CurrentLightLevelOffset == offset)
                return;

            // While the frame rate is low (smoothed frame time of 33 ms or more) and the sun is
            // rising or setting, single-step changes are held back so listeners are not triggered
            // on every step; a jump of two or more, or reaching full day or night, is always
            // applied.
            if (Time.smoothDeltaTime >= 0.033f
                && Math.Abs(CurrentLightLevelOffset - offset) == 1
                && !_timeController.IsDay()
                && !_timeController.IsNight())
                return;

            CurrentLightLevelOffset = offset;
            OnLightLevelChanged();
        }

        /// <summary>
        /// Вычислить смещение
        /// </summary>
        /// <returns>Смещение текущее освещения</returns>
        private int GetLightOffset()
        {
            if (_timeController.IsDay())
                return 0;
            if (_timeController.IsNight())
                return -11;
            if (_timeController.IsSunSet())
                return (11800 - _timeController.DayTicks) / 200;
            if (_timeController.IsSunRise())
                return -11 + (_timeController.DayTicks - 22000) / 200;
            return 0;
        }

        #endregion

        /// <summary>
        /// Дернуть событие смены смещения освещения от Солнца
        /// </summary>
        private void OnLightLevelChanged()
        {
            if (LightLevelChanged != null)
                LightLevelChanged();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Получить текущее смещение для уровня освещения
        /// </summary>
        public int CurrentLightLevelOffset { get; private set; }

        #endregion
    }
}
