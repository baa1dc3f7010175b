using solnerex.core;
using solnerex.core.commands;
using solnerex.core.localization.service;
using solnerex.core.platform;
using solnerex.core.platform.util;
using phoenix.account.commands;
using phoenix.localization.commands;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.localization
{
   /// <summary>
   /// We allow choosing many different languages from our Options menu as well as pre-login dialogs like our EULA
   /// </summary>
   class LanguageSelection : MonoBehaviour
   {
      [SerializeField]
      private Dropdown[] languageDropdownsDecktop;
      [SerializeField]
      private Dropdown[] languageDropdownsTablet;
      [SerializeField]
      private Dropdown[] languageDropdownsPhone;
      
      private Dropdown[] languageDropdowns;
      private LocaleProvider localeProvider;

      void Start()
      {
         localeProvider = Finder.FindOrThrow<LocaleProvider>();

         switch (PlatformUtil.CurrentPlatform)
         {
            case PhoenixPlatform.Native:
               languageDropdowns = languageDropdownsDecktop;
               break;
            case PhoenixPlatform.Tablet:
               languageDropdowns = languageDropdownsTablet;
               break;
            case PhoenixPlatform.Phone:
               languageDropdowns = languageDropdownsPhone;
               break;
         }

         foreach (var dropdown in languageDropdowns)
         {
            // Each dropdown opens on the index of the current locale.
            dropdown.value = localeProvider.GetIndexByLocale(TextLocalization.CurrentLocale);
         }
      }

      /// <summary>
      /// Called by UnityEvent on options menu language OptionsDropdown and pre-login Language Selection Info Button.
      /// </summary>
      /// <param name="dropdown">The dropdown to set language on.</param>
      public void SelectLanguage(Dropdown dropdown)
      {
         // The dropdown value is taken as the provider's locale index. Option order must match
         // that indexing.
         SetLocalization(localeProvider.GetLocaleByIndex(dropdown.value));
      }

      /// <summary>
      /// You can set the localization from pretty much anywhere via this function
      /// </summary>
      /// <param name="locale">The locale to switch to.</param>
      public void SetLocalization(TextLocalization.Locale locale)
      {
         // Choosing the current locale does nothing: no reload and no logout.
         if (TextLocalization.CurrentLocale != locale)
         {
            // The old strings are cleared before InitializeLocalization requests the table for the
            // new locale.
            Finder.FindOrThrow<LocalizationProvider>().Clear();

            Prefs.Instance.SavedLocale.Set(locale);

            CommandUtil.Execute(new InitializeLocalization(locale, Prefs.Instance.LocaleTest.Get().Get()));

            // All dropdowns for this platform are kept in step, not only the one that changed.
            foreach (var dropdown in languageDropdowns)
            {
               dropdown.value = localeProvider.GetIndexByLocale(locale);
            }

            // Outside the login scene, a language change logs the player out.
            if (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.Login)
            {
               CommandUtil.Execute(new Logout(true));
            }
         }
      }
   }
}
