using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.ui.prompt.commands;
using phoenix.UI.prompt;

namespace phoenix.UI.prompt.commands
{
	/// <summary>
	/// Spins while executing the provided IEnumerator. Excludes scopes that have a higher priority than the provided scope.
	/// </summary>
	class ShowSpinnerWhile : Command
	{
		public readonly PhoenixModalScope Scope;
		public readonly Spinner Spinner;

		private readonly IEnumerator innerEnumerator;

		public ShowSpinnerWhile(IEnumerator innerEnumerator, PhoenixModalScope scope, Spinner spinner = null)
		{
			this.Scope = scope;
			Spinner = spinner ?? new Spinner ();
			this.innerEnumerator = innerEnumerator;
		}

		protected override IEnumerator execute()
		{
			// Executed rather than yielded, so the spinner stays up while the inner enumerator
			// runs, and it is stopped once that finishes.
			CommandUtil.Execute(new DisplayPhoenixPrompt (Scope, Spinner));
			yield return innerEnumerator;
			Spinner.Stop();
		}
	}
}
