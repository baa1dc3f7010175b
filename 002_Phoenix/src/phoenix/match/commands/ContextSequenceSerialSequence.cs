/*
 * Runs a sequence's commands strictly in order, finishing each one before the next starts.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.client;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.sequence;
using solnerex.core.match.commands;
 
namespace phoenix.match.commands {
  // this command abstraction only handles serial sequence command execution order
	public sealed class ContextSequenceSerialSequence : ContextSequenceCommand {
    public ContextSequenceSerialSequence(SequenceID id, 
                                        string name, 
                                        IList<Command> sequence) 
                                        : base(id, name, sequence) {
		}

    protected override IEnumerator executeSequence() {
      for(int i = 0; i < sequence.Count; i++) {
        Command sequenceCommand = sequence[i];
        // Each command is stepped directly, and its yielded values pass out to the caller; a
        // command that never finishes stops every later command from running.
        while (sequenceCommand.MoveNext()) {
          yield return sequenceCommand.Current;
        }
      }
		}
	}
}
