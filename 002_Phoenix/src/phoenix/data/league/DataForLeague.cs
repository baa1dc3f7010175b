/*
 * Publishes league status data to the sibling SubscriptionProvider whenever the LeagueProvider
 * changes. A pending rank-up context overrides the configured league. Otherwise the component
 * shows either the league with the highest score or its configured league, and it publishes null
 * until the provider is initialized.
 */
namespace phoenix.data.league
{
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.util;
using phoenix.command;
using phoenix.data.league.messages;
using UnityEngine;

[RequireComponent(typeof(SubscriptionProvider))]
class DataForLeague : VersionedView<LeagueProvider>
{
	[SerializeField] private PhoenixLeagues leagueName = PhoenixLeagues.Draft;
	[SerializeField] private bool topLeague = false;
	public const string PLACEMENT_TITLE = "league.placement.title";
	public const string PLACEMENT_BODY = "league.placement.body";

	protected override void Start()
	{
		base.Start();
		Model = Finder.FindOrThrow<LeagueProvider>();
	}

	protected override void dirtyUpdate()
	{
		this.GetComponent<SubscriptionProvider>().Data = getLeagueStatusComposition();
	}

	private DataComposition getLeagueStatusComposition()
	{
		DataComposition comp = null;
		
		LeagueRank rank = null;
		DataComposition rankupContext = ContextObjectUtil.GetContextObject("GoToLeague");
		if (rankupContext != null)
		{
			rank = rankupContext.GetOne<LeagueRankUpContext>().rankUpMessage;
			// Overwrites the serialized field, so the rank-up league persists for later updates.
			leagueName = rank.GetLeague();
		}

		if (Model != null && Model.Initialized)
		{
			LeagueInfo info = null;
			if (rank != null)
			{
				info = rank.LeagueInfo;
			}
			else if (topLeague)
			{
				// Only scores above zero count, so if every league scores 0 info stays null; for
				// example, Draft 120 and Forge 300 select Forge.
				float topScore = 0f;
				//find top league score here
				foreach (var league in Model.All)
				{
					if (league.Value.NewScore > topScore)
					{
						topScore = league.Value.NewScore;
						info = league.Value;
					}
				}
			}
			else
			{
				info = Model.All[leagueName.ToString()];
			}
			comp = LeagueStatusDataFactory.Get(rank, info, leagueName);
		}
		return comp;
	}
}
}
