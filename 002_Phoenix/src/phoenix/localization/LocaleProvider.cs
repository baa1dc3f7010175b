/*
 * Maps between dropdown positions and supported locales using one fixed priority list, falling
 * back to en_US for positions past its end.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace phoenix.localization
{
   class LocaleProvider : MonoBehaviour
   {
      public const TextLocalization.Locale DEFAULT_LOCALE = TextLocalization.Locale.en_US;
      /// <summary>
      /// The list order is the index order used by GetLocaleByIndex and GetIndexByLocale, so
      /// reordering it changes which locale each dropdown position selects.
      /// </summary>
      public static readonly ReadOnlyCollection<TextLocalization.Locale> SupportedLocalesOrderedByPriority = new List<TextLocalization.Locale>() { TextLocalization.Locale.en_US, TextLocalization.Locale.ja_JP, TextLocalization.Locale.zh_TW, TextLocalization.Locale.pl, TextLocalization.Locale.es_ES, TextLocalization.Locale.fr_FR, TextLocalization.Locale.pt_BR, TextLocalization.Locale.zh_CS, TextLocalization.Locale.de, TextLocalization.Locale.ru, TextLocalization.Locale.it}.AsReadOnly();

      public TextLocalization.Locale GetLocaleByIndex(int index)
      {
         // With 11 entries, index 11 or higher returns en_US instead of reading past the end of
         // the list.
         if (SupportedLocalesOrderedByPriority.Count <= index)
         {
            return DEFAULT_LOCALE;
         }
         return SupportedLocalesOrderedByPriority[index];
      }

      public int GetIndexByLocale(TextLocalization.Locale locale)
      {
         if (SupportedLocalesOrderedByPriority.Contains(locale))
         {
            return SupportedLocalesOrderedByPriority.IndexOf(locale);
         }
         else
         {
            // 0 is en_US's position, so an unsupported locale maps to the same entry as the
            // default.
            return 0;
         }
      }

      public static bool IsSupported(TextLocalization.Locale locale)
      {
         return SupportedLocalesOrderedByPriority.Contains(locale);
      }
   }
}
