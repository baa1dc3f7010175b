/*
 * Toggle that filters cards by an integer cost value.
 */
using deckeditor.data;
using solnerex.core;
using solnerex.core.commands;
using phoenix.DeckEditor.commands;
using phoenix.enums;

public class CostButton : FilterButton<CostFilterData, int>
{

}
