/*
 * Plays a Death sequence. The constructor collects the IDs from each ModifyAttribute among its
 * commands that IsDeathInfo. executeSequence gives each dying unit that the DeathPredictor is not
 * already waiting to reconcile a burn-out effect and a death sound. It waits while any of those
 * effects blocks, then steps through the sequence's commands in order, and finally has the
 * predictor reconcile every dying unit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using phoenix.animation;
using phoenix.match.animation;
using phoenix.match.animation.effects;
using phoenix.match.commands.message.entities;
using phoenix.util;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using solnerex.core.rendererManagement;

namespace phoenix.match.commands.sequences
{
    /// Units die (their DeathInfo is set): each burns out where it is shown, unless its death was shown already, then
    /// the sequence's commands run (the move to the discard pile) and the early deaths are reconciled.
    public sealed class Death : ContextSequenceCommand
    {
        public readonly List<EntityID> Entities = new List<EntityID>();

        [SequenceCommandConstructor("Death")]
        public Death(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
        {
            Entities.AddRange(sequence.OfType<ModifyAttribute>().Where(modify => modify.IsDeathInfo()).Select(modify => modify.EntityID));
        }

        protected override IEnumerator executeSequence()
        {
            var match = AnimationMatchData.Find();
            var predictor = Finder.FindOrThrow<DeathPredictor>();
            var initial = Finder.FindOrThrow<RendererManager>().GetCards(EditorCards.Animation);
            // IDs the animated match does not hold are skipped, so dying lists only entities it
            // has, in the order the IDs were collected.
            var dying = Entities.Where(match.Entities.All.ContainsKey).Select(id => match.Entities[id]).ToList();

            var burnOuts = new List<EffectObject>();
            foreach (var entity in dying.Where(entity => !predictor.IsWaitingForReconcile(entity)))
            {
                burnOuts.AddRange(EffectLookup.Get().DeathEffectsForEntity(entity, initial));
                entity.GetOne<SoundPack>().PlayDeathSound();
            }
            // This waits on Blocking rather than Complete, so the commands may start while an
            // effect still plays after its BlockingAnimation stops blocking.
            while (burnOuts.Any(effect => effect.Blocking))
            {
                yield return null;
            }

            for (var i = 0; i < sequence.Count; i++)
            {
                var sequenceCommand = sequence[i];
                while (sequenceCommand.MoveNext())
                {
                    yield return sequenceCommand.Current;
                }
            }
            // This reconciles every dying unit, including those whose predicted death got no
            // burn-out here.
            dying.ForEach(predictor.Reconcile);
        }
    }
}
