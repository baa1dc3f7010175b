/*
 * Toggle that filters cards by a `Rarities` value.
 */
using deckeditor.data;
using solnerex.core;
using solnerex.core.commands;
using phoenix.DeckEditor.commands;
using phoenix.data;
using phoenix.enums;

public class RarityButton : FilterButton<RarityFilterData,Rarities>
{
	
}
