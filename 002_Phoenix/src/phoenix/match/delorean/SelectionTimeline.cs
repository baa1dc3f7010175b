/*
 * Keeps a client-side match model that is built from a serialized game state and then updated one
 * game message at a time. Initialize sets the two players, the entity tree, the attack map and the
 * stack effects. Apply then looks up the message's runtime type in a static table and runs the
 * matching static handler against this instance. Effect messages go through a second table keyed
 * by effect type. Messages of unlisted types are ignored. Apply has to follow Initialize, because
 * the handlers use Entities, AttackMap and StackEffects without null checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.eventTriggers.commands;
using solnerex.core.eventTriggers.messages.incoming;
using solnerex.core.match;
using solnerex.core.match.delorean;
using solnerex.core.match.effects;
using solnerex.core.match.messages;
using phoenix.match.commands.message;
using phoenix.match.data;
using phoenix.match.emotes.messages;
using phoenix.match.messages.effects;
using phoenix.match.targeting.stack;
using phoenix.enums;
using phoenix.eventTriggers.clientActions;
using UnityEngine;
using solnerex.core.attributes.messages;
using solnerex.core.account;

namespace phoenix.match.delorean
{
    /// <summary>
    /// Contains the derived <see cref="IMatchData"/> that is meant to be irrelevant to the Timeline model.  At the moment there may be some overlap.
    /// </summary>
    public class SelectionTimeline : IMatchData, ISelectionModel
    {
        /// <summary>
        /// Lookup is by exact runtime type, so a subclass of a listed message type finds no handler
        /// and is ignored.
        /// </summary>
        private static readonly Dictionary<Type, Action<IGameMessage, SelectionTimeline>> MessageHandlers = new Dictionary<Type, Action<IGameMessage, SelectionTimeline>>
        {
                { typeof(EntityMoved), moveEntity }
            ,   { typeof(EntityAdded), addEntity }
            ,   { typeof(EntityIntroduced), introduceEntity }
            ,   { typeof(EntityDestroyed), destroyEntity }
            ,   { typeof(ActivePlayerSet), activePlayerSet }
            ,   { typeof(AttributeModified), modifyAttribute }
            ,   { typeof(EffectPlayed), effectPlayed }
            ,   { typeof(RunClientAction), runClientAction }
            ,   { typeof(AttributesReset), resetAttributes }
        };

        /// <summary>
        /// This table is reached only through effectPlayed and uses the same exact-type lookup, so
        /// an unlisted effect changes nothing.
        /// </summary>
        private static readonly Dictionary<Type, Action<EffectMessage, SelectionTimeline>> EffectHandlers = new Dictionary<Type, Action<EffectMessage, SelectionTimeline>>
        {
                { typeof(PhoenixPushStackDisplay), pushStack }
            ,   { typeof(PhoenixRemoveStackDisplay), removeStack }
            ,   { typeof(PhoenixModifyStackDisplay), modifyStack }

            ,   { typeof(phoenix.match.messages.effects.InitialCombatant), initialCombatant }

            ,   { typeof(AttackEffect), attackEffect }
            ,   { typeof(solnerex.core.match.effects.ClearAttackEffect), clearAttackEffect }
            ,   {typeof(DefendEffect), defendEffect}
            ,   {typeof(ClearDefendEffect), clearDefendEffect}
        };

        private readonly GameID gameID;
        /// <summary>
        /// The local user's account. It is used to order the players and to decide whether the user
        /// is only watching.
        /// </summary>
        private readonly AccountID self;

        public SelectionTimeline(GameID gameID, AccountID self)
        {
            this.gameID = gameID;
            this.self = self;
        }


        public GameID GameID
        {
            get { return this.gameID; }
        }

        public AccountID Self
        {
            get { return this.self; }
        }
        
        public AccountID Player1 { get; private set; }
        public AccountID Player2 { get; private set; }
        /// <summary>
        /// True when the sorted order does not put the local account first, for example when the
        /// user is watching a match between two other accounts.
        /// </summary>
        public bool Observing { get; private set; }

        /// <summary>
        /// Stays null after Initialize until an ActivePlayerSet message arrives.
        /// </summary>
        public AccountID ActivePlayer { get; private set; }
        public PhoenixEntities Entities { get; private set; }

        public StackEffects StackEffects { get; private set; }

        public AttackEffects AttackMap { get; private set; }

        public Phases CurrentPhase
        {
            get
            {
                // Before initialization, or when there is no playmat, the phase reads as
                // StartGame. A playmat whose phase is null also yields StartGame.
                if (this.Entities == null || this.Entities.Playmat == null)
                {
                    return Phases.StartGame;
                }
                return this.Entities.Playmat.GetOne<PlaymatData>().Phase ?? Phases.StartGame;
            }
        }

        public bool Initialized { get; private set; }

        public void Initialize(solnerex.core.match.messages.SerializedGameState state)
        {
            // Clearing first drops the previous game's model, so initializing again starts from
            // nothing.
            Clear();
            var playerIDs = state.PlayerAccounts;
            // Utils orders the accounts with self passed in. Index 0 becomes Player1 and index 1
            // becomes Player2, so the state must list at least two accounts.
            var sortedPlayerIDs = Utils.SortPlayerIDs(playerIDs, this.self);
            this.Player1 = sortedPlayerIDs[0];
            this.Player2 = sortedPlayerIDs[1];
            this.Observing = this.Player1 != Self;

            this.Entities = PhoenixEntities.Create(this.Player1, this.Player2, state.Entities);
            // AttackMap is built on the new Entities, so it has to come after entity creation.
            this.AttackMap = new AttackEffects(Entities);
            this.StackEffects = new StackEffects();

            this.ActivePlayer = null;

            // Set last, so Initialized becomes true only after every part exists.
            this.Initialized = true;
        }

        /// <summary>
        /// Applies the game message to the existing model
        /// </summary>
        public void Apply(IGameMessage message)
        {
            Action<IGameMessage, SelectionTimeline> handler;
            // For example, an EntityMoved message runs moveEntity. A type missing from the table
            // does nothing and logs nothing.
            if (MessageHandlers.TryGetValue(message.GetType(), out handler))
            {
                handler(message, this);
            }
        }

        /// <summary>
        /// Resets the Model to an uninitialized state
        /// </summary>
        public void Clear()
        {
            this.Initialized = false;
            this.Player1 = null;
            this.Player2 = null;
            this.Observing = false;
            this.ActivePlayer = null;
            this.Entities = null;
            this.StackEffects = null;
        }

        /// <summary>
        /// The move is done by making the entity a child of the destination. Both must already
        /// exist in Entities.All. If either is missing, an error is logged and the tree is left
        /// unchanged.
        /// </summary>
        private static void moveEntity(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var move = (EntityMoved)genericMessage;
            EntityComponent destination;
            if (instance.Entities.All.TryGetValue(move.DestinationID, out destination))
            {
                EntityComponent entity;
                if (instance.Entities.All.TryGetValue(move.EntityID, out entity))
                {
                    destination.AddChild(entity);
                }
                else
                {
                    Debug.LogErrorFormat("Unable to move entity {0} as it does not exist. Destination: {1} ({2})!",move.EntityID, move.DestinationID, destination.EntityName);
                }
            }
            else
            {
                Debug.LogErrorFormat("Unable to move entity {0}. Destination {1} does not exist!", move.EntityID,move.DestinationID);
            }
        }

        private static void addEntity(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var add = (EntityAdded)genericMessage;
            // An ID that is already present is skipped, so a repeated EntityAdded does not create
            // a duplicate.
            if (!instance.Entities.All.ContainsKey(add.EntityID))
            {
                instance.Entities.Add(add.EntityID, add.OwningPlayerID, add.ParentEntityID);
            }
        }

        private static void introduceEntity(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var intro = (EntityIntroduced)genericMessage;
            // Unlike addEntity, this handler does no existence check before passing the name and
            // attribute map to Entities.
            instance.Entities.Introduce(intro.EntityID, intro.EntityName, intro.AttributeMap);
        }
        
        private static void resetAttributes(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var resetAttributes = (AttributesReset)genericMessage;
            instance.Entities.ResetAttributes(resetAttributes.EntityID);
        }

        private static void destroyEntity(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var destroy = (EntityDestroyed)genericMessage;
            instance.Entities.Remove(destroy.EntityID);
        }

        private static void activePlayerSet(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var activePlayerSet = (ActivePlayerSet)genericMessage;
            // The account is stored exactly as sent.
            instance.ActivePlayer = activePlayerSet.AccountID;
        }

        private static void modifyAttribute(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var modify = (AttributeModified)genericMessage;
            EntityComponent entity;
            // A missing entity logs the attribute name and the entity ID instead of throwing.
            if (instance.Entities.All.TryGetValue(modify.EntityID, out entity))
            {
                entity.ModifyAttribute(modify.Attribute);
            }
            else
            {
                Debug.LogErrorFormat("Unable to modify attribute {0} on {1}, the entity does not exist!", modify.Attribute.Name, modify.EntityID);
            }
        }

        private static void effectPlayed(IGameMessage genericMessage, SelectionTimeline instance)
        {
            // The second table is keyed on the type of the wrapped effect message, not on the
            // EffectPlayed wrapper.
            var effect = ((EffectPlayed)genericMessage).EffectMessage;
            Action<EffectMessage, SelectionTimeline> handler;
            if (EffectHandlers.TryGetValue(effect.GetType(), out handler))
            {
                handler(effect, instance);
            }
        }

        /// <summary>
        /// This is essentually a convenient way to have the client fire off a one off client actions,
        /// besides in the context of a server effect. 
        /// </summary>
        private static void runClientAction(IGameMessage genericMessage, SelectionTimeline instance)
        {
            var message = (RunClientAction)genericMessage;
            // These six client action types are never run by this model. Every other action runs
            // at once as a RunClientActionCommand.
            if (message.ClientAction is Voiceover || message.ClientAction is ShowArrow || message.ClientAction is PhoenixSpecialEmote || message.ClientAction is ZoomAndRegenerate || message.ClientAction is ShowArrowUntilInput || message.ClientAction is phoenix.eventTriggers.clientActions.ShowPhoenixPopup)
            {
                return;
            }
            else{
                CommandUtil.Execute(new RunClientActionCommand(message.ClientAction));
            }
        }

        /// <summary>
        /// Takes the targets for a point query and consolidates them into a list of targets.
        /// </summary>
        private static IEnumerable<EntityID> getStackTargets(IEnumerable<EntityListTargetResponse> targetResponses)
        {
            // A response with a null EntityList adds nothing. For example, lists [a, b], null and
            // [c] flatten to a, b, c.
            return targetResponses.SelectMany(response => response.EntityList ?? new EntityID[0]);
        }

        /// <summary>
        /// Each target response's EntityList becomes one array entry, so targets stay grouped per
        /// response instead of being flattened. A null list stays a null entry here.
        /// </summary>
        private static void pushStack(EffectMessage genericMessage, SelectionTimeline instance)
        {
            //can be done more than once when the user replays a clip
            PhoenixPushStackDisplay message = (PhoenixPushStackDisplay) genericMessage;

            // Push the stack effect.
            instance.StackEffects.PushStack(message.Key, message.EntityID, message.Targets.Select(x => x.EntityList).ToArray(), message.Effects, message.SoundEffects);
        }

        /// <summary>
        /// Removal uses the key alone.
        /// </summary>
        private static void removeStack(EffectMessage genericMessage, SelectionTimeline instance)
        {
            var message = (PhoenixRemoveStackDisplay) genericMessage;

            // Remove the single effect using its unique key.
            instance.StackEffects.RemoveStack(message.Key);
        }

        /// <summary>
        /// Uses the same per-response target grouping as pushStack, but no sound effects are
        /// passed.
        /// </summary>
        private static void modifyStack(EffectMessage genericMessage, SelectionTimeline instance)
        {
            PhoenixModifyStackDisplay message = (PhoenixModifyStackDisplay) genericMessage;

            // Modify the activation effect using its unique key.
            instance.StackEffects.ModifyStack(message.Key, message.EntityID, message.Targets.Select(x => x.EntityList).ToArray(), message.Effects);
        }

        private static void initialCombatant(EffectMessage genericMessage, SelectionTimeline instance)
        {
            var initialCombatant = (phoenix.match.messages.effects.InitialCombatant)genericMessage;
            // The combatant effect is handed to a command and does not change this model.
            CommandUtil.Execute(new InitialCombatantCommand(initialCombatant));
        }

        private static void attackEffect(EffectMessage genericMessage, SelectionTimeline instance)
        {
            var attackEffectMessage = (AttackEffect)genericMessage;
            // The plain attack is always recorded. A combat effect type, when present, adds a
            // special effect for the same attacker and defender.
            instance.AttackMap.BeginAttack(attackEffectMessage.AttackerID, attackEffectMessage.DefenderID);

            var combatEffectType = attackEffectMessage.GetCombatEffectType();
            if (combatEffectType != null)
            {
                instance.AttackMap.BeginSpecialAttackEffect(attackEffectMessage.AttackerID, attackEffectMessage.DefenderID, combatEffectType.Value);
            }
        }


        private static void clearAttackEffect(EffectMessage genericMessage, SelectionTimeline instance)
        {
            var clearEffect = (solnerex.core.match.effects.ClearAttackEffect)genericMessage;
            // With a combat effect type, only that special effect is cleared for the attacker.
            // Without one, all of the attacker's attack effects are cleared.
            var combatEffectType = clearEffect.GetCombatEffectType();
            if (combatEffectType != null)
            {
                instance.AttackMap.ClearSpecialAttackEffect(clearEffect.AttackerID, combatEffectType.Value);
            }
            else
            {
                instance.AttackMap.ClearAttackEffects(clearEffect.AttackerID);
            }
        }

        private static void defendEffect(EffectMessage genericMessage, SelectionTimeline instance)
        {
            var defendEffectMessage = (DefendEffect)genericMessage;
            // Defender comes first and attacker second here, the reverse of BeginAttack's argument
            // order.
            instance.AttackMap.BeginDefend(defendEffectMessage.DefenderID, defendEffectMessage.AttackerID);

            var combatEffectType = defendEffectMessage.GetCombatEffectType();
            if (combatEffectType != null)
            {
                instance.AttackMap.BeginSpecialDefendEffect(defendEffectMessage.DefenderID, defendEffectMessage.AttackerID, combatEffectType.Value);
            }
        }

        private static void clearDefendEffect(EffectMessage genericMessage, SelectionTimeline instance)
        {
            var clearDefendEffect = (ClearDefendEffect) genericMessage;
            // Mirrors clearAttackEffect but is keyed by the defender. The special clear also takes
            // the attacker, while the plain clear removes all of the defender's effects.
            var combatEffectType = clearDefendEffect.GetCombatEffectType();
            if (combatEffectType != null)
            {
                instance.AttackMap.ClearSpecialDefendEffect(clearDefendEffect.DefenderID, clearDefendEffect.AttackerID, combatEffectType.Value);
                
            }
            else
            {
                instance.AttackMap.ClearDefendEffects(clearDefendEffect.DefenderID);
            }
        }
    }
}
