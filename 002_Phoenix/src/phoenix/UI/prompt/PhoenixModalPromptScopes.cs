using System;
using JetBrains.Annotations;

namespace phoenix.UI.prompt;

/// <summary>
/// The different scopes of modal prompters in Phoenix.
/// Each scope defines the lifetime of a whole sub-class of prompters.
/// Multiple instances of modal prompters may exist during one scope, but they all belong to it and will be
/// destroyed at the end of it.
/// </summary>
[Serializable]
[PublicAPI]
public enum PhoenixModalPromptScopes
{
	/// <summary>
	/// Modal prompters that belong to this scope will be ~forever available as soon as Phoenix is started.
	/// </summary>
	Application,

	/// <summary>
	/// Modal prompters that belong to this scope will be available throughout the logged-in session.
	/// </summary>
	LoggedInSession,

	/// <summary>
	/// Modal prompters that belong to this scope will only be available on playmat.
	/// </summary>
	Playmat,
}
