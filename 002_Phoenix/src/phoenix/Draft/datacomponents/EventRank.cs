/*
 * Data component that reports a rank number for its game mode. The mode setter marks the component
 * dirty only when the value actually changes. Both providers are looked up once in the
 * constructor, which throws if either is missing.
 */
using System;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.data.league;
using phoenix.enums;
using phoenix.rank;

namespace phoenix.Draft.datacomponents
{
	public class EventRank : VersionedDataComponent
	{
		private GameModes mode;
		private PveStarsProvider starProvider;
		private LeagueProvider leagueProvider;

		public EventRank(GameModes mode)
		{
			Mode = mode;
			starProvider = Finder.FindOrThrow<PveStarsProvider>();
			leagueProvider = Finder.FindOrThrow<LeagueProvider>();
		}

		public GameModes Mode
		{
			get { return mode; }
			set
			{
				if (mode != value)
				{
					mode = value;
					markDirty();
				}
			}
		}

		public int Rank
		{
			get
			{
				switch (Mode)
				{
					case GameModes.Draft:
						var league = (int)leagueProvider.DraftLeague.League;
						if (leagueProvider.InDraftMasterLeague)
						{
							// Master league overrides the draft league tier and reports 0.
							league = 0;
						}
						return league;
					case GameModes.Forge:
						return (int)starProvider.CurrentForgeScore();
					case GameModes.Gauntlet:
						return (int)starProvider.CurrentGauntletScore();
					default:
						// Any mode other than Draft, Forge or Gauntlet throws.
						throw new NotImplementedException(string.Format("LevelProgressionRenderer doesn't properly handle mode {0}", Mode));
				}
			}
		}
	}
}
