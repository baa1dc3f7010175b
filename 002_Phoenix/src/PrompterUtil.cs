using solnerex.core;
using solnerex.core.commands;
using solnerex.core.localization;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;

public static class PrompterUtil
{
	/// <summary>
	/// Spins while executing the provided IEnumerator. Excludes scopes that have a higher priority than the provided scope.
	/// </summary>
	public static T WithSpinner<T>(this T toSpinDuring, PhoenixModalScope scope, Spinner spinner = null) where T : System.Collections.IEnumerator
	{
		// Execution starts here, and the same enumerator instance is handed back so the call can
		// be chained inline.
		var spinWhileCommand = new ShowSpinnerWhile(toSpinDuring, scope, spinner);
		CommandUtil.Execute(spinWhileCommand);

		return toSpinDuring;
	}

	/// <summary>
	/// Spins while executing the provided IEnumerator. Excludes scopes that have a higher priority than the provided scope.
	/// </summary>
	public static T WithSpinner<T> (this T toSpinDuring, PhoenixModalScope scope, LocalizedString message) where T : System.Collections.IEnumerator 
	{
		// The message becomes the spinner's description. No title is set.
		return WithSpinner (toSpinDuring, scope, new Spinner (shownMessage: message));
	}

	// because i think this reads pretty nice
	public static T WhileRidingDirty<T>(this T freshRide, 
		PhoenixModalScope hood = PhoenixModalScope.LoggedInSession, 
		Spinner spinner = null) where T : System.Collections.IEnumerator
	{
		// Behaves like WithSpinner, but the scope defaults to LoggedInSession, so the common case
		// needs no arguments.
		return freshRide.WithSpinner (hood, spinner);
	}
}
