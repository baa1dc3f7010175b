/*
 * Writes a deck editor stack's card count to a FreeType text area, a Unity UI Text, or both,
 * depending on which fields are assigned.
 */
using UnityEngine;
using phoenix.deckEditor;

namespace phoenix.cards.renderComponents
{
   internal sealed class StackCountText : VersionedSubscriber<ArchetypeStack>
   {
      public FreeTypePluginTextArea fteCountText;
      public UnityEngine.UI.Text uCountText;

      protected override void dirtyUpdate()
      {
         string countText = model.Count.ToString();
         if (fteCountText != null)
            fteCountText.Text = countText;
         if (uCountText != null)
            uCountText.text = countText;
      }
   }
}
