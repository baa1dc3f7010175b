using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix;
using solnerex.core.animation.paths;
using solnerex.core.match;
using solnerex.core.rendererManagement.configData;
using phoenix.animation;
using UnityEngine;

namespace phoenix.match.commands.animation
{
    /// <summary>
    /// Command to move entities around the map with a delay between each of them.
    /// </summary>
    public sealed class StaggeredMove : Command
    {
        private readonly float delayBetween;
        private readonly Dictionary<DataComposition, RequesterData> pendingAnimations;

        /// <summary>
        /// A prepared move paired with the delay it waits before starting.
        /// </summary>
        private struct RequesterData
        {
            public readonly float Delay;
            public readonly MotionRequester Requester;

            public RequesterData(MotionRequester req, float delay)
            {
                Requester = req;
                Delay = delay;
            }
        }

        /// <summary>
        /// Construct a new StaggeredMove animation command.
        /// </summary>
        /// <param name="entitiesToMove">The EntityComponents that we should build move commands for.</param>
        /// <param name="delayBetween">How long to delay between the card moves</param>
        /// <param name="curve">The path that the cards will follow.</param>
        /// <param name="initial">The initial visibility data for each entity.</param>
        /// <param name="capacity">The  number of entities to move.</param>
        public StaggeredMove(IEnumerable<EntityComponent> entitiesToMove,
                             float delayBetween, 
                             PathAnimator curve,
                             IDictionary<DataComposition, VisibilityConfiguration> initial,
                             int capacity)
        {
            this.delayBetween = delayBetween;
            // Capacity only presizes the dictionary; it does not limit how many entities are
            // taken.
            this.pendingAnimations = new Dictionary<DataComposition, RequesterData>(capacity);
            var currentDelay = 0.0f;
            var list = CardAnimations.Get();
            foreach (var entity in entitiesToMove)
            {
                // Add throws if an entity is listed twice. The first entity starts at once and
                // each next one delayBetween later: with 0.1 and three entities the delays are 0,
                // 0.1 and 0.2.
                pendingAnimations.Add(entity, new RequesterData(list.CreateMove(entity, null, curve, initial), currentDelay));
                currentDelay += delayBetween;
            }
        }

        /// <summary>
        /// Reassign the delay timings for the move commands.
        /// </summary>
        /// <param name="data">The new move commands order.</param>
        public void ReassignDelays(IEnumerable<DataComposition> data)
        {
            var currentDelay = 0.0f;
            foreach (var entity in data)
            {
                // Every entity given must already be in this move, or the lookup throws
                // KeyNotFoundException; entities left out keep their old delay, so two can end up
                // sharing one.
                var requesterData = pendingAnimations[entity];
                pendingAnimations[entity] = new RequesterData(requesterData.Requester, currentDelay);
                currentDelay += delayBetween;
            }
        }

        protected override IEnumerator execute()
        {
            var moves = new List<Command>(pendingAnimations.Count);
            // Every move is started before any is waited on, so they run together and only the
            // delays space them out.
            foreach (var cardMove in pendingAnimations)
            {
                var delayedMove = cardMove.Value.Requester.DelayFor(cardMove.Value.Delay);
                moves.Add(delayedMove);
                CommandUtil.Execute(delayedMove);
            }
            // The wait order does not matter: the command ends only once every move has completed.
            for(var indy = 0; indy < moves.Count; indy ++)
            {
                var moveCommand = moves[indy];
                    //technically, this will take as long as it needs to, but cards that are not competely at rest may not be 
                    //correctly managed to their destination.
                while (!moveCommand.Completed)
                {
                    yield return null;
                }
            }
        }
    }
}
