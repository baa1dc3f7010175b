using System.Collections.Generic;
using phoenix.data;
using phoenix.enums;
using phoenix.match;
using phoenix.match.data;
using phoenix.match.targeting.stack;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.match;
using UnityEngine;

/// The game as the animations have shown it so far: its id and its entities, once its state has been initialized (until
/// then, those of the current match), and the local player's seat in it.
public class AnimationMatchData : MonoBehaviour, solnerex.core.match.delorean.IMatchData
{
    private GameID gameID;
    private PhoenixEntities entities;
    private AttackEffects attackEffects;

    /// <summary>
    /// Until Initialize sets an id, this follows the current match's id.
    /// </summary>
    public GameID GameID { get { return gameID ?? match.GameID; } }

    public PhoenixEntities Entities { get { return entities ?? match.AnimationEntities; } }

    /// <summary>
    /// Also true before Initialize once the current match has animation entities, because Entities
    /// falls back to them.
    /// </summary>
    public bool Initialized { get { return Entities != null; } }

    /// The lanes of the players' units, as their managers registered them.
    public phoenix.match.layout.LaneManager Player1Lane { get; set; }

    public phoenix.match.layout.LaneManager Player2Lane { get; set; }

    /// The entities that exist only for a dialog (revealed cards), until it closes.
    public List<EntityComponent> TemporaryEntities { get; } = new List<EntityComponent>();

    /// The abilities on the stack as the animations show them.
    public StackEffects StackEffects { get; } = new StackEffects();

    /// The attacks and blocks as the animations show them, over the entities shown.
    public AttackEffects AttackEffects
    {
        // Built on first access over whatever Entities is at that moment; Initialize clears it so
        // the next access rebuilds it over the new entities.
        get { return attackEffects ?? (attackEffects = new AttackEffects(Entities)); }
    }

    /// Whether the local player only watches the game.
    public bool Observing { get { return match.IsObserving; } }

    /// The entity of the local player (of player 1 when observing).
    public EntityComponent SelfPlayerEntity
    {
        get { return Entities.Player1.Player; }
    }

    /// The entity of player 1 (the local player, unless observing) and of player 2.
    public EntityComponent Player1Entity { get { return Entities.Player1.Player; } }

    public EntityComponent Player2Entity { get { return Entities.Player2.Player; } }

    /// The account whose turn the animations have shown last, or null before the first turn.
    public AccountID ActivePlayer { get; set; }

    /// The phase of the turn the animations have shown last, from the playmat; UnInitialized before the server sets one.
    public Phases CurrentPhase
    {
        get
        {
            // The playmat entity may not exist yet, so a missing one reads as UnInitialized like a
            // missing phase.
            if (Entities == null || Entities.Playmat == null) return Phases.UnInitialized;
            return Entities.Playmat.GetOne<PlaymatData>().Phase ?? Phases.UnInitialized;
        }
    }

    /// <summary>
    /// Looked up again on every access rather than cached.
    /// </summary>
    private CurrentMatch match { get { return CurrentMatch.Find(); } }

    public static AnimationMatchData Find()
    {
        return Finder.FindOrThrow<AnimationMatchData>();
    }

    public void Initialize(GameID gameID, PhoenixEntities entities)
    {
        this.gameID = gameID;
        this.entities = entities;
        // Drop the attacks built over the old entities.
        attackEffects = null;
        // No turn has been shown for the new game yet.
        ActivePlayer = null;
    }
}
