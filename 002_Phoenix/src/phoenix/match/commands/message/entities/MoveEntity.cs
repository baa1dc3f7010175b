using System.Collections;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.messages;
using phoenix.animation;
using phoenix.match.clickanddrag;
using UnityEngine;

namespace phoenix.match.commands.message.entities
{
    /// An entity moves under another: the animated match moves it, then the card travels from where it was shown
    /// (or from where its source override is shown) to its new place, and the cards of both places close up. A card whose
    /// play was predicted is reconciled.
    public sealed class MoveEntity : TemporallyEnforcedCommand
    {
        private readonly EntityMoved message;
        /// <summary>
        /// Null after apply when either entity is missing, so execute plays nothing for this move.
        /// </summary>
        private EntityComponent moved;
        private EntityComponent oldParent;

        [MessageCommandConstructor(IsOverride = true)]
        public MoveEntity(EntityMoved message)
        {
            this.message = message;
        }

        public EntityID EntityID { get { return message.EntityID; } }

        /// The entity from whose place the card starts, instead of its own.
        public EntityID SourceOverride { get; set; }

        /// <summary>
        /// When true, the data still moves in apply and only the card's travel is skipped.
        /// </summary>
        public bool SuppressAnimation { get; set; }

        protected override void apply()
        {
            var match = Finder.FindOrThrow<AnimationMatchData>();
            EntityComponent destination;
            if (!match.Entities.All.TryGetValue(message.EntityID, out moved) || !match.Entities.All.TryGetValue(message.DestinationID, out destination))
            {
                Debug.LogErrorFormat("Unable to move entity {0} to {1}: no such entity.", message.EntityID, message.DestinationID);
                moved = null;
                return;
            }
            // Taken before AddChild changes Parent, so the animation still knows which place the
            // card left.
            oldParent = moved.Parent;
            destination.AddChild(moved);
            // Only a card still awaiting reconciliation is touched. A move of a card that was
            // never predicted leaves the predictor alone.
            PlayPredictor predictor;
            if (Finder.TryFind(out predictor) && predictor.AwaitingReconciliation(moved))
            {
                predictor.ReconcilePlay(moved, false); // the play predicted is confirmed: the card leaves purgatory
            }
        }

        protected override IEnumerator execute()
        {
            // The base execution always runs first, before any of the checks below can end the
            // command.
            yield return base.execute();
            var animations = CardAnimations.Get();
            if (moved == null || SuppressAnimation || animations == null)
            {
                yield break;
            }

            MotionRequester motion;
            EntityComponent source;
            // An override that the animated match does not know falls back to the move from the
            // old parent to the new one.
            if (SourceOverride != null && AnimationMatchData.Find().Entities.All.TryGetValue(SourceOverride, out source))
            {
                motion = animations.CreateAndPlayMove(moved, source, animations.DefaultPath);
            }
            else
            {
                motion = animations.GetMoveAnimation(moved, oldParent, moved.Parent, animations.DefaultPath);
            }
            // A null motion ends the command at once. Otherwise the command lasts until the card
            // arrives.
            while (motion != null && !motion.Completed)
            {
                yield return null;
            }
        }

        public override string ToString()
        {
            return string.Format("MoveEntity: {0} to {1}. GameID {2}", message.EntityID, message.DestinationID, message.GameID);
        }
    }
}
