namespace phoenix.enums
{
    /// <summary>Progress of an advanced campaign.</summary>
    public enum CampaignProgressStatus
    {
        Unstarted,
        InProgress,
        Completed
    }
}
