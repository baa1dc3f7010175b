/*
 * Click sets the draft data's active source to Sideboard or Deck, depending on the serialized
 * flag.
 */
using phoenix.data.draft;
using UnityEngine;

namespace phoenix.Draft.renderer
{
    class DraftSourceButton : Subscriber<DraftData>
    {
        [SerializeField] private bool isSideboard;

        public void Click()
        {
            var source = isSideboard
                ? ArchetypeSourceData.Sources.Sideboard
                : ArchetypeSourceData.Sources.Deck;

            model.ActiveSource = source;
        }
    }
}
