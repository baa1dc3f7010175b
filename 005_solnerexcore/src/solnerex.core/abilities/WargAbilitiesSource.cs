/*
 * Asks the session for the ability list once it is up, trying each frame until then. Each received
 * ability is built into a composition by the factory and handed to the AbilitiesProvider. A
 * disconnect clears the provider and lets the request be made again.
 */
using System.Collections.Generic;
using solnerex.core.abilities.messages.incoming;
using solnerex.core.session;
using solnerex.core.match;

namespace solnerex.core.abilities
{
    /// Loads the abilities from the game server once the session is up, building each with the factory.
    public class WargAbilitiesSource : IAbilitiesSource
    {
        readonly SessionProvider session;
        readonly IAbilityFactory factory;
        AbilitiesProvider abilities;
        bool requested;

        public WargAbilitiesSource(SessionProvider session, IAbilityFactory factory)
        {
            this.session = session;
            this.factory = factory;
            session.AddListener<AbilityList>(received);
            session.AddListener<SessionProvider.Disconnected>(disconnected);
        }

        public void Update()
        {
            if (!requested) Request();
        }

        public void Request()
        {
            // While the session is down, requested stays false, so Update calls this again next
            // frame.
            if (!session.Initialized) return;
            requested = true;
            abilities = Finder.FindOrThrow<AbilitiesProvider>();
            session.WriteSimpleMessage("GetAbilities");
        }

        void received(AbilityList message)
        {
            // A list can arrive before Request has looked up the provider, so the lookup is also
            // done here.
            if (abilities == null) abilities = Finder.FindOrThrow<AbilitiesProvider>();
            var built = new List<AbilityComponent>();
            // A missing list counts as empty, so the provider still becomes initialized.
            foreach (var ability in message.Abilities ?? new Ability[0]) built.Add(factory.Create(ability.AbilityID, ability.Attributes));
            abilities.Set(built);
        }

        void disconnected(SessionProvider.Disconnected message)
        {
            requested = false;
            if (abilities != null) abilities.Clear();
        }
    }
}
