/*
 * Shows a store shortcut prompt when Google in-app billing is usable, and an error prompt
 * otherwise. ShowExternalProductSuggestion saves its arguments to properties and then starts the
 * prompt coroutine. The coroutine reads the billing state once from GoogleIABProvider. If the
 * state is Enabled, it shows GemShopShortcutPrompt at application scope. If not, it shows at most
 * one localized OK prompt and stops. CheckIsValid is a separate check: it reports whether the
 * external product provider is ready and whether any archetype sells an external product.
 */
using System.Collections;
using System.Linq;
using phoenix.commerce.external.googleStore;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.localization;

namespace phoenix.commerce.external
{
    internal class GoToExternalProductSuggestion : MonoBehaviour
    {

        public int ProductValue { get; private set; }
		public Command ProductReturnStateAction { get; private set; }

		/// <summary>
		/// The value and command are stored on the properties before the coroutine starts, and
		/// Execute runs it without this method waiting for the prompt.
		/// </summary>
		public void ShowExternalProductSuggestion( int value, Command returnStateAction )
		{
			ProductValue = value;
			ProductReturnStateAction = returnStateAction;
			showExternalProductSuggestion().Execute();
		}

        private IEnumerator showExternalProductSuggestion()
        {
            GoogleIABEnums.BillingSupported billingSupportState = GoogleIABProvider.Find().IsBillingSupported;
            // if we cannot use the store, show an error and bail out.
            
            if (billingSupportState != GoogleIABEnums.BillingSupported.Enabled)
            {
                LocalizedString errorMessage = null;
                // Only NotEnabled and Unknown have a message; any other non-Enabled state leaves
                // errorMessage null, so no prompt appears and the coroutine simply ends.
                switch (billingSupportState)
                {
                    case GoogleIABEnums.BillingSupported.NotEnabled:
                        errorMessage = new LocalizedString("store.prompts.googleplayunavailable.message");
                        break;
                    case GoogleIABEnums.BillingSupported.Unknown:
                        errorMessage = new LocalizedString("store.prompts.googleplayuninitialized.message");
                        break;
                }
                if (errorMessage != null)
                {
                    // Error prompts are scoped to the logged-in session, while the suggestion
                    // prompt below uses application scope.
                    yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(errorMessage));
                }

                yield break;
            }

            GemShopShortcutPrompt externalProductSuggestionPrompt = new GemShopShortcutPrompt ();
            // display the prompt on the screen.
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, externalProductSuggestionPrompt);
        }

        /// <summary>
        /// Returns true only when the provider is initialized and at least one archetype carries
        /// ExternalProductData; the result depends on the count alone, not on the sort order.
        /// </summary>
        public bool CheckIsValid()
        {
            var externalProductProvider = Finder.FindOrThrow<IExternalProductProvider>();

            if (externalProductProvider.Initialized)
            {
                Archetypes archetypes = solnerex.core.Finder.FindOrThrow<Archetypes>();

                var products = archetypes.All.Where(x => x.Value.Has<ExternalProductData>()).Select(x => x.Value.GetOne<ExternalProductData>());

                var externalProducts = products.OrderBy(p => p.ProductSortOrder).ToList();

                return externalProducts.Count > 0;
            }

            return false;
        }
    }
}
