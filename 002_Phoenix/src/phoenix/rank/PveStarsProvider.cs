/*
 * Waits for the session and then the account to initialize. It then stores the current forge and
 * gauntlet star counts as the "seen" values. The Current methods read the account attributes on
 * each call, returning 0 when an attribute has no value. The Seen properties are public and
 * settable, so other code can update them.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.session;
using phoenix.attributes;
using UnityEngine;

namespace phoenix.rank
{
    class PveStarsProvider : MonoBehaviour
    {
        #region Public Methods

        public PveStarsProvider(){}

        /// <summary>
        /// The account is checked only after the session has initialized; until then both Seen
        /// values stay at the float default of 0.
        /// </summary>
        private IEnumerator Start()
        {
            var session = Finder.FindOrThrow<SessionProvider>();
            while (!session.Initialized)
            {
                yield return null;
            }

            var account = Finder.FindOrThrow<AccountProvider>();
            while (!account.Initialized)
            {
                yield return null;
            }

            SeenForgeScore = CurrentForgeScore();
            SeenGauntletScore = CurrentGauntletScore();
        }

        public float SeenForgeScore { get; set; }

        public float SeenGauntletScore { get; set; }

        public float CurrentForgeScore ()
        {
            AccountProvider account = Finder.FindOrThrow<AccountProvider>();
            
            var forgeAttribute = account.Account.GetAttribute<float?>(PhoenixAttributes.ForgePvEStars);            
            // An unset attribute value yields 0 instead of null.
            return forgeAttribute.Value.HasValue ? forgeAttribute.Value.Value : 0;
        }

        public float CurrentGauntletScore()
        {
            AccountProvider account = Finder.FindOrThrow<AccountProvider>();

            var gauntletAttribute = account.Account.GetAttribute<float?>(PhoenixAttributes.GauntletStars);
            return gauntletAttribute.Value.HasValue ? gauntletAttribute.Value.Value : 0;
        }

        #endregion

    }
}
