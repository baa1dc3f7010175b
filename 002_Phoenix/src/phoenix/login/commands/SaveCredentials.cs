using System.Collections;
using solnerex.core.commands;
using phoenix.preferences;

namespace phoenix.login.commands
{
	/// After a login: remembers the username and password when the player asked to be remembered, else forgets them.
	public class SaveCredentials : Command
	{
		private readonly string username;
		private readonly string password;

		public SaveCredentials(string username, string password)
		{
			this.username = username;
			this.password = password;
		}

		/// <summary>
		/// Finishes in one step. With RememberUser off, credentials saved by an earlier login are
		/// deleted rather than kept.
		/// </summary>
		protected override IEnumerator execute()
		{
			if (Prefs.Instance.RememberUser.Get())
			{
				Prefs.Instance.RememberedUser.Set(username);
				Prefs.Instance.RememberedPassword.Set(password);
			}
			else
			{
				Prefs.Instance.RememberedUser.Delete();
				Prefs.Instance.RememberedPassword.Delete();
			}
			yield break;
		}
	}
}
