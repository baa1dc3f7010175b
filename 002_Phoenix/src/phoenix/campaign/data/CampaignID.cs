/*
 * Wraps a parsed Guid so that ids compare by value: Equals, the hash code and == all use the Guid,
 * and == treats two nulls as equal. A string that is not a GUID makes the constructor throw.
 */
using System;

namespace phoenix.campaign.data
{
    /// The id of a campaign or of one of its nodes: a GUID.
    public class CampaignID
    {
        readonly Guid id;

        public CampaignID(string id)
        {
            this.id = Guid.Parse(id);
        }

        public override string ToString() { return id.ToString(); }
        public override bool Equals(object obj) { return obj is CampaignID other && other.id == id; }
        public override int GetHashCode() { return id.GetHashCode(); }

        public static bool operator ==(CampaignID a, CampaignID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(CampaignID a, CampaignID b) { return !(a == b); }
    }
}
