using phoenix.data;

namespace phoenix.DeckEditor.dialogs
{
    /// Zooms a card given by its archetype (the zoom shows the archetype's composition).
    public static class ZoomedCardControllerExtensions
    {
        /// <summary>
        /// A null archetype throws NullReferenceException when Composition is read.
        /// </summary>
        public static void SetCard(this ZoomedCardController controller, PhoenixArchetype archetype)
        {
            controller.SetCard(archetype.Composition);
        }
    }
}
