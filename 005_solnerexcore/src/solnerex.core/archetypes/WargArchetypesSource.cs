/*
 * Update waits until the session is initialized, then finds the Archetypes provider and sends one
 * RequestArchetypes. The ArchetypesList reply is built into components by a coroutine on the
 * executor, which hands them to Archetypes.Set in a single batch. A disconnect resets the request
 * flag and clears the provider, so the first Update after reconnecting asks again.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.archetypes.messages.incoming;
using solnerex.core.archetypes.messages.outgoing;
using solnerex.core.commands;
using solnerex.core.session;

namespace solnerex.core.archetypes
{
    /// Loads the archetypes from the game server once the session is up (those of the given ids, else all), and builds
    /// them with the factory on the executor, spread over the given number of frames.
    public class WargArchetypesSource : IArchetypesSource
    {
        readonly SessionProvider session;
        readonly CommandExecutor executor;
        readonly IArchetypeFactory factory;
        readonly ArchetypeID[] archetypeIDs;
        readonly int frames;
        Archetypes archetypes;
        bool requested;

        public WargArchetypesSource(SessionProvider session, CommandExecutor executor, IArchetypeFactory factory, ArchetypeID[] archetypeIDs, int frames)
        {
            this.session = session;
            this.executor = executor;
            this.factory = factory;
            this.archetypeIDs = archetypeIDs;
            // Raising fewer than one frame to one keeps the division in build from dividing by
            // zero.
            this.frames = frames < 1 ? 1 : frames;
            session.AddListener<ArchetypesList>(received);
            session.AddListener<SessionProvider.Disconnected>(disconnected);
        }

        public ArchetypeComponent Create(ArchetypeID archetypeID, attributes.MutableAttributes attributes)
        {
            return factory.Create(archetypeID, attributes);
        }

        public void Update()
        {
            if (requested || !session.Initialized) return;
            requested = true;
            archetypes = Finder.FindOrThrow<Archetypes>();
            session.Write(new RequestArchetypes(archetypeIDs));
        }

        void received(ArchetypesList message)
        {
            executor.Execute(build(message.Archetypes ?? new Archetype[0]));
        }

        IEnumerator build(Archetype[] list)
        {
            // Ceiling division: 10 archetypes over 3 frames gives 4 per frame, so the loop yields
            // after the 4th and 8th and finishes in the third frame.
            var perFrame = System.Math.Max(1, (list.Length + frames - 1) / frames);
            var built = new List<ArchetypeComponent>(list.Length);
            for (var i = 0; i < list.Length; i++)
            {
                built.Add(factory.Create(list[i].ArchetypeID, list[i].Attributes));
                // There is no yield after the last item, so Set runs in the same frame as the
                // final batch.
                if ((i + 1) % perFrame == 0 && i + 1 < list.Length) yield return null;
            }
            archetypes.Set(built);
        }

        void disconnected(SessionProvider.Disconnected message)
        {
            requested = false;
            if (archetypes != null) archetypes.Clear();
        }
    }
}
