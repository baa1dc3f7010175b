/*
 * Keeps the sibling InputDetector's hotkey switch in step with the DisableHotKeys preference.
 * Start waits a frame at a time until an AccountProvider is found and initialized, then caches the
 * detector. Update pushes the inverted preference only when its version differs from the version
 * last applied.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.input.compositeModule.inputDetection;
using phoenix.preferences;
using System.Collections;
using UnityEngine;

namespace phoenix
{
  /// <summary>
  /// Sets hotkeys enabled based on preferences.
  /// </summary>
  internal sealed class SetHotkeysEnabledFromPrefs : MonoBehaviour
  {

    IEnumerator Start()
    {
      while (!Finder.TryFind(out account))
      {
        yield return null;
      }

      while (!account.Initialized)
      {
        yield return null;
      }

      inputDetector = GetComponent<InputDetector>();
    }

    void Update()
    {
      if (account != null
          && account.Initialized
          && Prefs.Instance.DisableHotKeys.Version != cachedVersion
          && inputDetector != null)
      {
        cachedVersion = Prefs.Instance.DisableHotKeys.Version;
        inputDetector.HotkeysEnabled = !Prefs.Instance.DisableHotKeys;
      }
    }

    InputDetector inputDetector;

    /// <summary>
    /// Starts at zero, so the first Update after setup applies the preference unless its version is
    /// also zero.
    /// </summary>
    ulong cachedVersion;

    AccountProvider account;
  }
}
