namespace solnerex.core.audio.settings
{
    /// The volume of a category of sounds, as the player set it, and whether it is muted.
    public struct AudioVolume
    {
        public float StoredVolume;
        public bool Muted;
    }
}
