/*
 * Writes a card's description into a FreeType text area and/or a Unity UI Text on the same object.
 * Awake clears both so that no leftover text shows before the first update.
 */
using phoenix.data.common;
using UnityEngine;


namespace phoenix.cards.renderComponents
{
    public sealed class DescriptionRenderer : VersionedSubscriber<DescriptionLookup>
    {
        FreeTypePluginTextArea Name;
        UnityEngine.UI.Text NameText;

        void Awake()
        {
            Name = GetComponent<FreeTypePluginTextArea>();
            if (Name != null)
                Name.Text = string.Empty;
            NameText = GetComponent<UnityEngine.UI.Text>();
            if (NameText != null)
                NameText.text = string.Empty;
        }

        protected override void dirtyUpdate()
        {
            var text = model.Description;
            // A null description leaves the existing text in place. Only the Unity Text has <br>
            // turned into newlines. The FreeType area receives the raw string.
            if (text != null)
            {
                if (Name != null)
                    Name.Text = text;
                if (NameText != null)
                    NameText.text = text.Replace("<br>", "\n");
            }
        }
    }
}
