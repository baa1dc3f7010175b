/*
 * Exposes four deck permission flags read once from an attribute set at construction, turning each
 * stored "cannot" attribute into an "allow" property. A missing or null attribute value counts as
 * allowed, because only an explicit true denies. Version adds the base version to the version of
 * each attribute, so a change to any single flag changes the total.
 */
using System;
using solnerex.core.attributes;
using phoenix.attributes;
using solnerex.core.data.composition;
using collection = solnerex.core.collection;

public class DeckPermissionsData : VersionedDataComponent
{
    readonly ReadOnlyAttribute<bool?> cannotClone;
    readonly ReadOnlyAttribute<bool?> cannotDelete;
    readonly ReadOnlyAttribute<bool?> cannotEdit;
    readonly ReadOnlyAttribute<bool?> cannotRename;

    public DeckPermissionsData(ReadOnlyAttributes attributes)
    {
        cannotClone = attributes.GetAttribute<bool?>(PhoenixAttributes.CannotCloneDeck);
        cannotDelete = attributes.GetAttribute<bool?>(PhoenixAttributes.CannotDeleteDeck);
        cannotEdit = attributes.GetAttribute<bool?>(PhoenixAttributes.CannotEditDeck);
        cannotRename = attributes.GetAttribute<bool?>(PhoenixAttributes.CannotRenameDeck);
    }

    public bool AllowClone
    {
        get { return cannotClone.Value != true; }
    }

    public bool AllowDelete
    {
        get { return cannotDelete.Value != true; }
    }

    public bool AllowEdit
    {
        get { return cannotEdit.Value != true; }
    }

    public bool AllowRename
    {
        get { return cannotRename.Value != true; }
    }

    public override ulong Version
    {
        get { return base.Version + cannotClone.Version + cannotDelete.Version + cannotEdit.Version + cannotRename.Version; }
    }
}
