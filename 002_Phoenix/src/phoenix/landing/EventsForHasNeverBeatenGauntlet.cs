/*
 * In Start, uses the account's not-beaten-gauntlet attribute as the view's model. On each dirty
 * update, passes that attribute's value to the wired bool event, treating an unset value as false.
 */
using solnerex.core.account;
using solnerex.core.attributes;
using phoenix.attributes;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.landing {
    [RequireComponent(typeof(Button))]
    public class EventsForHasNeverBeatenGauntlet : VersionedView<IAttribute<bool?>> {
        [SerializeField]
        UnityEventBool onUserHasNeverBeatenGauntlet = null;

        protected override void Start() {
            var accountProvider = solnerex.core.Finder.FindOrThrow<AccountProvider>();

            Model = accountProvider.Account.GetAttribute<bool?>(PhoenixAttributes.HasNotBeatenGauntlet);
        }

        protected override void dirtyUpdate() {
            onUserHasNeverBeatenGauntlet.Invoke(Model.Value ?? false);
        }
    }
}
