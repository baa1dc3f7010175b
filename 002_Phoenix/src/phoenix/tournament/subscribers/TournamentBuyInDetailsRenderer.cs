using System.IO;

using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.data.composition;

using phoenix.data.basic;
using phoenix.tournament.data;

using UnityEngine;

namespace phoenix.tournament.subscribers
{
    /// <summary>
    /// This component renders optional details prefab when buying in to a tournament.
    /// </summary>
	public class TournamentBuyInDetailsRenderer : Subscriber<TournamentIDData>
	{
        /// <summary>
        /// Key of the instance currently shown. It is compared on each model change so the same
        /// tournament doesn't reload its prefab.
        /// </summary>
        private string currentDetailsKey;
        private SubscriptionProvider instance;
		AsyncTournamentsProvider tournamentProvider;

		// This must match what's found in the tournament's descriptions in the server database.
		private const string DetailsDescriptionSuffix = ".details";

		// Where to look for tournament-specific details.
		private const string PrefabFolder = "Tournaments/DetailsPrefabs/";

		// If the tournament doesn't have a matching prefab, this is what's attached for allowing you to see the details.
		private const string GenericDetailsPrefabName = "GenericTournamentDetails";

		/// <summary>
		/// SetActiveFromHaveTournamentBuyInDetails polls this every frame.
		/// </summary>
		public bool HasDetails { get { return instance != null; } }

		protected override void start()
		{
			base.start();
			Finder.FindOrThrow(out tournamentProvider);
		}

		protected override void modelChanged()
		{
			base.modelChanged();

			if (model == null)
			{
				// The key is reset so a later model for the same tournament rebuilds its details.
				currentDetailsKey = string.Empty;
				clearInstance();
				return;
			}

			var tournamentDefinition = tournamentProvider.GetTournamentDefinition(model.ID);

			if (tournamentDefinition == null)
			{
				currentDetailsKey = string.Empty;
				clearInstance();
				return;
			}

			// The key is the description ID plus ".details", e.g. "abc" gives "abc.details". It
			// serves as both the prefab name and the localization key.
			string derivedDetailsKey = tournamentDefinition.Description.ID + DetailsDescriptionSuffix;

			if (derivedDetailsKey == currentDetailsKey)
			{
				return;
			}

			currentDetailsKey = derivedDetailsKey;
			clearInstance();

			if (string.IsNullOrEmpty(currentDetailsKey))
			{
				return;
			}

			// Loads "Tournaments/DetailsPrefabs/" plus the key from Resources.
			var prefabToInstantiate = Resources.Load<SubscriptionProvider>(Path.Combine(PrefabFolder, currentDetailsKey));
			if (prefabToInstantiate == null)
			{
				// If there is no prefab with the key used for the extended details, we can use the fallback prefab
				//  and show the exact same text.
				prefabToInstantiate = Resources.Load<SubscriptionProvider>(Path.Combine(PrefabFolder, GenericDetailsPrefabName));
				if(prefabToInstantiate == null)
				{
                    Debug.LogWarningFormat("Tournament has an extended details key ({0}), but there was no tournament-specific prefab by that name and there is no generic details prefab " + 
                        "named {1} to display the text.", currentDetailsKey, GenericDetailsPrefabName);
					// With no prefab found, HasDetails stays false, because the old instance was
					// already cleared.
					return;
				}
			}

			// Parented without keeping world position. It receives copies of the name and image,
			// plus the localized details text.
			instance = Instantiate(prefabToInstantiate);
			if (instance != null)
			{
				instance.transform.SetParent(transform, false);
				var detailsData = new DataComposition();
				detailsData.Add(model.GetOne<solnerex.core.data.composition.BasicName>().Clone());
				detailsData.Add(model.GetOne<BasicImage>().Clone());
				detailsData.Add(new BasicDescription(L.LT(currentDetailsKey)));
				instance.Data = detailsData;
			}
		}

		private void clearInstance()
		{
			if (instance != null)
			{
				// The whole instantiated object is destroyed, not just the component.
				Destroy(instance.gameObject);
				instance = null;
			}
		}

	}
}
