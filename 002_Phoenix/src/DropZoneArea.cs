/*
 * Subscriber to the archetype drag state with no behaviour of its own.
 */
using solnerex.core;
using phoenix.deckeditor.data;

public class DropZoneArea : Subscriber<ArchetypeDragState>
{
}
