/*
 * Read-only view of league score and season, each backed by a nullable integer attribute. Version
 * is the sum of both attribute versions, so versioned subscribers see a change when either
 * attribute's version grows.
 */
using System;

using solnerex.core.attributes;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.data.league
{
public class LeagueData : DataComponent, IVersionedModel
{
    #region Private Data Members

    private IAttribute<Nullable<int>> CurrentScore;
    private IAttribute<Nullable<int>> CurrentSeason;

    #endregion

    #region Public API

    public LeagueData(IAttribute<Nullable<int>> score, IAttribute<Nullable<int>> season)
    {
        CurrentScore = score;
        CurrentSeason = season;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Either value can be null when its attribute holds none.
    /// </summary>
    public Nullable<int> Score { get { return CurrentScore.Value; } }
    public Nullable<int> Season { get { return CurrentSeason.Value; } }

    #endregion

    #region IVersionModel Implementation

    public ulong Version
    {
        get
        {
            return CurrentScore.Version + CurrentSeason.Version;
        }
    }
    #endregion

} // class

} // namespace
