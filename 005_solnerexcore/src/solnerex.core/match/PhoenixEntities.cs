using System.Collections.Generic;
using phoenix.match;
using solnerex.core.account;

namespace solnerex.core.match
{
    /// The entities of a Phoenix game, built for its two players (player 1 is the local player, unless observing).
    public class PhoenixEntities : Entities
    {
        private AccountID player1;
        private AccountID player2;
        private readonly Dictionary<AccountID, PlayerEntities> players = new Dictionary<AccountID, PlayerEntities>();
        private readonly Dictionary<AccountID, MutablePlayerEntities> sources = new Dictionary<AccountID, MutablePlayerEntities>();

        public PlayerEntities Player1
        {
            get { return playerEntities(player1); }
        }

        public PlayerEntities Player2
        {
            get { return playerEntities(player2); }
        }

        /// The stack: the playmat's child that no player owns, introduced as "Stack".
        public EntityComponent Stack
        {
            get
            {
                if (Playmat == null) return null;
                foreach (var child in Playmat.Children)
                {
                    if (child.EntityName == "Stack" && child.OwningPlayerID == null) return child;
                }
                return null;
            }
        }

        /// A player's entities: the playmat's child the player owns, and its zones (the same view each time, kept up to date).
        private PlayerEntities playerEntities(AccountID account)
        {
            if (account == null) return new PlayerEntities(new MutablePlayerEntities());
            PlayerEntities view;
            if (!players.TryGetValue(account, out view))
            {
                sources[account] = new MutablePlayerEntities();
                players[account] = view = new PlayerEntities(sources[account]);
            }
            var entities = sources[account];
            entities.Player = entities.Deck = entities.Discard = entities.Hand = entities.Field = entities.ManaPile = entities.PresentOne = entities.PresentTwo = null;
            if (Playmat != null)
            {
                foreach (var child in Playmat.Children)
                {
                    if (child.OwningPlayerID == account)
                    {
                        // a player's entity shows its avatar, from its attributes
                        if (!child.Composition.Has<phoenix.match.data.player.AvatarData>()) child.Composition.Add(new phoenix.match.data.player.AvatarData(child.Attributes));
                        entities.Player = child;
                        fillZones(entities, child);
                        break;
                    }
                }
            }
            return view;
        }

        /// The player's zones, the children of the player's entity, by the names the server introduced them under.
        private static void fillZones(MutablePlayerEntities entities, EntityComponent player)
        {
            foreach (var zone in player.Children)
            {
                switch (zone.EntityName)
                {
                    case "Deck": entities.Deck = zone; break;
                    case "Discard": entities.Discard = zone; break;
                    case "Hand": entities.Hand = zone; break;
                    case "Field": entities.Field = zone; break;
                    case "ManaPile": entities.ManaPile = zone; break;
                    case "PresentOne": entities.PresentOne = zone; break;
                    case "PresentTwo": entities.PresentTwo = zone; break;
                }
            }
        }

        public static PhoenixEntities Create(AccountID player1, AccountID player2, IEnumerable<SerializedEntity> entities)
        {
            var created = new PhoenixEntities();
            created.player1 = player1;
            created.player2 = player2;
            created.Reinitialize(entities);
            return created;
        }

        /// A player's field is the player's lane, laid out against the opponent's lane (LaneManager subscribes to its LaneData).
        protected override void introduced(EntityComponent entity)
        {
            if (entity.EntityName != "Field" || entity.Parent == null || entity.Parent.Parent != Playmat) return;
            var lane = entity.Composition.TryGetOne<phoenix.match.data.LaneData>() ?? entity.Composition.Add(new phoenix.match.data.LaneData(entity));
            foreach (var player in Playmat.Children)
            {
                if (player == entity.Parent) continue;
                foreach (var zone in player.Children)
                {
                    var other = zone.EntityName == "Field" ? zone.Composition.TryGetOne<phoenix.match.data.LaneData>() : null;
                    if (other == null) continue;
                    lane.SetOtherLane(zone);
                    other.SetOtherLane(entity);
                }
            }
        }

        /// The playmat holds the state of the turn; the other entities, who controls them, their sounds, their card types, statuses and text (from their attributes and ability children) and (a player's) the mana.
        protected override void composed(EntityComponent entity, EntityID parentID)
        {
            if (parentID == null) entity.Composition.Add(new phoenix.match.data.PlaymatData());
            else
            {
                entity.Composition.Add(new phoenix.data.Cards.EntityInPlayData());
                entity.Composition.Add(new phoenix.match.SoundPack());
                entity.Composition.Add(new phoenix.data.Cards.CardTypeData(entity.Attributes));
                entity.Composition.Add(new phoenix.match.data.player.PlayerMana(entity.Attributes));
                var statuses = entity.Composition.Add(new phoenix.data.Cards.CardStatusData(entity.Attributes));
                entity.Composition.Add(new phoenix.data.Cards.CardTextLookup(entity.Attributes, new phoenix.data.Cards.CardTextData(entity.Children), statuses));
            }
        }
    }
}
