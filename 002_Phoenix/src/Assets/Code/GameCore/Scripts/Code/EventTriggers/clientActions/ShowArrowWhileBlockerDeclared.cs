using solnerex.core.ai;
using solnerex.core.ai.actions;
using solnerex.core.card;
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.planar;
using solnerex.core.zones;
using JsonFx.Json;
using phoenix.eventTriggers.commands;
using UnityEngine;

namespace phoenix.eventTriggers.clientActions {
	public class ShowArrowWhileBlockerDeclared : ClientAction{
		[JsonName("handle")] public ArrowID Handle;
	}
}
