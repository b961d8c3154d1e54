using System;
using Planet.Enums;
using Planet.Service.Options;

namespace Planet.Service.Localization
{
    /// <summary>
    /// Сервис локализации
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        #region Fields

        /// <summary>
        /// Сервис опций (язык, качество графики и т.п.)
        /// </summary>
        private readonly IOptionsService _optionsService;

        #endregion

        #region Events

        /// <summary>
        /// Событивище, которое возникает, когда локализация меняется (гы)
        /// </summary>
        public event Action LocalizationChanged;

        #endregion

        /// <summary>
        /// Конструктор - сохраняет сервис опций и включает язык, сохраненный в опциях.
        /// </summary>
        /// <param name="optionsService">Сервис опций</param>
        public LocalizationService(IOptionsService optionsService)
        {
            _optionsService = optionsService;
            // The saved language is applied at construction, so strings are ready before any
            // change event is raised.
            LangResources.SwitchLanguage(_optionsService.Options.CurrentLanguage);
        }

        #region ILocalizationService

        /// <summary>
        /// Метод, который переключает язык и сохраняет его в опциях
        /// </summary>
        /// <param name="language">Определяет то, на какой язык мы переключаемся</param>
        public void ChangeLocalization(string language)
        {
            // Switch first, then persist, then raise the event, so listeners already read the new
            // language.
            LangResources.SwitchLanguage(language);
            _optionsService.SetLanguage(language);
            OnChangeLocalization();
        }

        /// <summary>
        /// Вызов события изменения локализации
        /// </summary>
        private void OnChangeLocalization()
        {
            if (LocalizationChanged != null)
                LocalizationChanged();
        }

        #endregion
    }
}
