namespace phoenix.notifications
{
    /// The game's local notifications; the number is the notification's id on the device.
    public enum NotificationID
    {
        /// <summary>
        /// Keep these numbers stable, because notifications are scheduled on the device under them.
        /// </summary>
        ThemeDeck = 1,
        FinishCampaign = 2,
        SeasonEnd = 3
    }
}
