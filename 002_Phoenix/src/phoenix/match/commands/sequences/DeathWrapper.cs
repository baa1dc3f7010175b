using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.rendererManagement;
using phoenix.match.commands.message;

namespace phoenix.match.commands.sequences
{
    /// <summary>
    /// Closes up the field lanes around the units about to die, starts every Death at once, steps
    /// the other commands, then waits for all the Deaths.
    /// </summary>
    public sealed class DeathWrapper : ContextSequenceCommand
    {
        [SequenceCommandConstructor("DeathWrapper")]
        public DeathWrapper(solnerex.core.match.sequence.SequenceID id, string name, IList<Command> commands)
            : base(id, name, commands) {}

        protected override IEnumerator executeSequence()
        {
            // Runs before any command, so the surviving cards start to close up while the deaths
            // play.
            collapseLanesIfNeeded();

            //We need to pass ALL of the command sequence into the command locally so that we can report back the changes to the data accurately with each data tick.
            //Because the Death command needs to be able to refer to the extant portion of the animation sequence at good 'data tick' intervals.
            var wrappedDeaths = new List<Command>();
            foreach (var sequenceCommand in sequence)
            {
                if (sequenceCommand is Death)
                {
                    wrappedDeaths.Add(sequenceCommand);
                    CommandUtil.Execute(sequenceCommand);
                }
            }

            //Run each command as they come.
            //Except the Deaths, they run concurrently.
            foreach (var sequenceCommand in sequence)
            {
                if (!(sequenceCommand is Death))
                {
                    while (sequenceCommand.MoveNext())
                    {
                        yield return sequenceCommand.Current;
                    }
                }
            }

            // The wrapper is not done until each Death has completed, even after all the other
            // commands have finished.
            for (var i = 0; i < wrappedDeaths.Count; i++ )
            {
                var wrappedDeath = wrappedDeaths[i];
                while (!wrappedDeath.Completed)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Every field card of both players, except those in any Death's Entities, gets a move to
        /// its place.
        /// </summary>
        private void collapseLanesIfNeeded()
        {
            var animationData = AnimationMatchData.Find();

            // combine all children from both players in a list
            var player1Entities = animationData.Entities.Player1.Field.Children;
            var player2Entities = animationData.Entities.Player2.Field.Children;
            var entities = new List<EntityComponent>(player1Entities.Count + player2Entities.Count);
            for (var i = 0; i < player1Entities.Count; i++)
            {
                entities.Add(player1Entities[i]);
            }
            for (var i = 0; i < player2Entities.Count; i++)
            {
                entities.Add(player2Entities[i]);
            }

            //Remove all entities meant to kill here
            for (var i = 0; i < sequence.Count; i++)
            {
                var death = sequence[i] as Death;
                if (death != null)
                {
                    for (var j = 0; j < death.Entities.Count; j++)
                    {
                        var deadEntityID = death.Entities[j];
                        // Walked backwards so that RemoveAt does not skip the next card. Every
                        // copy of the id is removed.
                        for (var k = entities.Count - 1; k >= 0; k--)
                        {
                            if (entities[k].EntityID == deadEntityID)
                            {
                                entities.RemoveAt(k);
                            }
                        }
                    }
                }
            }

            var commands = createFieldMoves(entities);
            // Handed to CommandUtil.Execute and not yielded here, so the wrapper goes on to the
            // deaths.
            CommandUtil.Execute(commands);
        }

        private IEnumerator createFieldMoves(List<EntityComponent> entities)
        {
            var rendererManager = solnerex.core.Finder.FindOrThrow<RendererManager>();
            var cardAnimations = CardAnimations.Get();
            foreach (var entity in entities)
            {
                // Fetched for each card, so each move starts from the base layer as it stands
                // after the earlier moves.
                var initial = rendererManager.GetCards((int)MatchCardLayer.BaseLayer);
                yield return CommandUtil.Execute(cardAnimations.CreateAndPlayMove(entity, null, null, initial));
            }
        }
    }
}
