/*
 * A sequence that runs its commands in order and records which entity is being removed. The
 * constructor takes the first PhoenixMoveSequence in the list. If that sequence's Move is a
 * MoveEntity, its entity id becomes RemovedEntity.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using phoenix.match.commands.message.entities;
using UnityEngine;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;

namespace phoenix.match.commands.sequences
{
    public sealed class RemoveFromPlay : ContextSequenceCommand
    {
		public readonly EntityID RemovedEntity;

		[SequenceCommandConstructor("RemoveFromPlay")]
        public RemoveFromPlay(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
        {
	        // First throws InvalidOperationException when the list holds no PhoenixMoveSequence,
	        // so construction requires one. A non-MoveEntity move leaves RemovedEntity at its
	        // default value.
	        var moveCommand = sequence.OfType<PhoenixMoveSequence>().First().Move as MoveEntity;
	        if (moveCommand != null)
	        {
		        RemovedEntity = moveCommand.EntityID;
	        }
        }

	    protected override IEnumerator executeSequence()
	    {
		    for (int i = 0; i < sequence.Count; i++)
		    {
			    var sequenceCommand = sequence[i];
			    var enumerator = sequenceCommand;
			    while (enumerator.MoveNext())
				    yield return enumerator.Current;
		    }
	    }
    }
}
