/*
 * Button handler that runs `ResetFiltersCommand` through `CommandUtil`.
 */
using solnerex.core;
using solnerex.core.commands;
using phoenix.DeckEditor.commands;

public class ResetFiltersButton : Subscriber
{
	public void ResetFilters()
	{
		CommandUtil.Execute(new ResetFiltersCommand());
	}
}
