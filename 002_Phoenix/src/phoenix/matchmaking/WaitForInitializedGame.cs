/*
 * Yields once per frame until the current match has a GameState. After 15 seconds of unscaled time
 * it logs a single error but keeps waiting, so the command ends only when the state appears.
 */
using System.Collections;
using solnerex.core;
using phoenix.data;
using UnityEngine;

namespace phoenix.matchmaking
{
    class WaitForInitializedGame : solnerex.core.commands.Command
    {
		const float LONG_WAIT_TIMEOUT = 15f;

        protected override IEnumerator execute()
        {
            var match = Finder.FindOrThrow<CurrentMatch>();
            var startTime = Time.unscaledTime;
            bool expired = false;

            while (match.GameState == null)
            {
                if (!expired && (Time.unscaledTime - startTime) >= LONG_WAIT_TIMEOUT) {
                    Debug.LogErrorFormat("WaitForInitializedGame, waited longer than {0} seconds", LONG_WAIT_TIMEOUT);
                    expired = true; // only log once to try to avoid spam.
                }
                yield return null;
            }
        }
    }
}
