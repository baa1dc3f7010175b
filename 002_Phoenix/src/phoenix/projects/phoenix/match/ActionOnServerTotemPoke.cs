/*
 * Plays a tickle animation and particle effect on a player's totem when the session reports
 * another player poking it, and sends poke requests for the local player. Start resolves the match
 * services, maps the Player field to that player's entity ID and subscribes to TotemTickleEffect
 * messages. OnDestroy removes the listener. Incoming messages are filtered by game, totem owner,
 * tickle spot and mute flags. SendTickleEffect writes a TotemTickle message only while a match is
 * running and has not received its end message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.session;
using phoenix.data;
using phoenix.match.Totem;
using phoenix.match.emotes.context;
using phoenix.enums;
using phoenix.command;

namespace phoenix.projects.phoenix.match
{
    public class ActionOnServerTotemPoke : MonoBehaviour, IEventSystemHandler

    {
        public Player Player;
		
		/// <summary>
		/// Used both to filter incoming messages and as the Animator trigger name, so it must match
		/// a trigger on the parent Animator.
		/// </summary>
		public string tickleSpot = "Tickle";
        private AnimationMatchData match;
        private EntityID playerId;
        private SessionProvider session;
        private MutedContext mutedContext;


        private Animator animatorToTrigger;
        private ParticleSystem particleSystemToTrigger;
        private CurrentMatch currentMatch;

        private void Start()
        {
            Finder.TryFind(out session);

            Finder.TryFind(out match);
            Finder.TryFind(out currentMatch);
            if (match == null)
            {
                // Without match data, Start stops before the listener is added and playerId is
                // never set.
                return;
            }

            // Searches this object and its ancestors; either result may be null, and the handler
            // checks both before use.
            animatorToTrigger = GetComponentInParent<Animator>();
            particleSystemToTrigger = GetComponentInParent<ParticleSystem>();

            // Any other Player value leaves playerId at its default.
            switch (Player)
            {
                case Player.Player1:
                    playerId = match.Player1Entity.EntityID;
                    break;
                case Player.Player2:
                    playerId = match.Player2Entity.EntityID;
                    break;
            }

			mutedContext = ContextObjectUtil.GetContextObjectByComponent<MutedContext> ("MutedContext");
            session.AddListener<TotemTickleEffect>(recievedTotemTickleEffect);
        }

        private void OnDestroy()
        {
            session.RemoveListener<TotemTickleEffect>(recievedTotemTickleEffect);
        }

        private void recievedTotemTickleEffect(TotemTickleEffect msg)
        {
            // The tickle-only mute is checked before any message fields are read.
            if (mutedContext.TickleMuted)
            {
                return;
            }
            if(msg.GameID == match.GameID && msg.TotemPlayer == playerId && !mutedContext.isMuted && msg.TickleSpot == tickleSpot)
            {
                
                // Pokes made by the local player are skipped, so only other players' pokes play
                // the effect.
                bool sameInteracter = match.SelfPlayerEntity.EntityID == msg.Interacter;


                if(sameInteracter == false)
                {
                    if (animatorToTrigger != null)
                    {
                        animatorToTrigger.SetTrigger(tickleSpot);
                    }

                    if (particleSystemToTrigger != null)
                    {
                        particleSystemToTrigger.Play();
                    }
                }
            }
        }

        public void SendTickleEffect()
        {
            // Sending requires both services and an active match that has not received its end
            // message.
            if (match == null || currentMatch == null || !currentMatch.InMatch || currentMatch.ReceivedMatchEndMessage)
            {
                return;
            }

            session.Write(new TotemTickle
            {
                GameID = match.GameID,
                Interacter = match.SelfPlayerEntity.EntityID,
                TotemPlayer = playerId,
                TickleSpot = tickleSpot
            });
        }
    }
}
