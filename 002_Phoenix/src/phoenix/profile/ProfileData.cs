/*
 * Profile data that exposes chest counts keyed by string, read live from a single attribute. Its
 * version is the attribute's own version, so versioned subscribers refresh whenever that attribute
 * changes.
 */
using System;

using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace phoenix.profile
{
public class ProfileData : DataComponent, IVersionedModel
{
    #region Private Data Members
    private IAttribute<System.Collections.Generic.Dictionary<string, int>> ChestsOpenedAttribute;
    #endregion

    #region Public API

    public ProfileData(IAttribute<System.Collections.Generic.Dictionary<string, int>> attr)
    {
        ChestsOpenedAttribute = attr;
    }
    #endregion
    #region Properties

    /// <summary>
    /// Returns whatever dictionary the attribute currently holds.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, int> ChestsOpened { get { return ChestsOpenedAttribute.Value; } }
    #endregion
    #region IVersionModel Implementation

    public ulong Version
    {
        get
        {
            return ChestsOpenedAttribute.Version;
        }
    }
    #endregion
} // class
} // namespace
