/*
 * Shows the card's formatted type line in the required text area; it is blank from Awake until the
 * first dirty update fills it.
 */
using UnityEngine;

[RequireComponent(typeof(FreeTypePluginTextArea))]
public sealed class TypeLineRenderer : VersionedSubscriber<phoenix.data.Cards.CardTypeData>
{
    private FreeTypePluginTextArea TypeLine;

    public TypeLineRenderer() { }

    private void Awake()
    {
      TypeLine = GetComponent<FreeTypePluginTextArea>();
      TypeLine.Text = string.Empty;
    }
    
    protected override void dirtyUpdate()
    {
        TypeLine.Text = model.FormattedTypeLine;
    }
}
