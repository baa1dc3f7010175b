/*
 * Client action data holding the arrow handle, which is read from the JSON key "handle".
 */
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using JsonFx.Json;
using phoenix.eventTriggers.commands;
using UnityEngine;

namespace phoenix.eventTriggers.clientActions {
	public class ShowArrowWhileBlockerDeclared : ClientAction{
		[JsonName("handle")] public ArrowID Handle;
	}
}
