/*
 * Sets the language by string; LocalizationChanged carries no arguments.
 */
namespace Planet.Service.Localization
{
    using System;

    public interface ILocalizationService
    {
        event Action LocalizationChanged;

        void ChangeLocalization(string language);
    }
}
