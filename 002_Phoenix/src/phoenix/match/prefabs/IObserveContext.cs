namespace phoenix.match.prefabs
{
    /// A command that is told the context it runs in: the tags of the sequences around it (e.g. "Replay", "Draw").
    public interface IObserveContext
    {
        /// <summary>
        /// Called with the context so the command can read its tags.
        /// </summary>
        void SetContext(PrefabContext context);
    }
}
