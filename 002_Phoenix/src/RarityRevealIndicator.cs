/*
 * Shows a particle hint for cards of one configured rarity, either before or after reveal
 * depending on the revealed flag. The model setter attaches a mouse listener and records the
 * rarity only for matching cards; every path then calls updateHint. Example: revealed false with
 * Legendary shows the hint on a hidden Legendary card until it is revealed.
 */
using UnityEngine;

using solnerex.core.data.composition;
using solnerex.core.events;

using phoenix.enums;
using phoenix.data.Cards;
using phoenix.commerce.data;

public sealed class RarityRevealIndicator : VersionedSubscriber< RevealedComponent >
{
    /// <summary>
    /// True makes this indicator show after reveal, false only before it.
    /// </summary>
    [SerializeField] private bool revealed;
    [SerializeField] private Rarities rarity;
    [SerializeField] private ParticleSystem hint;

    private Rarities? modelRarity;

    private void Awake()
    {
        hint.gameObject.SetActive( false );
    }

    protected override RevealedComponent model
    {
        get
        {
            return base.model;
        }
        set
        {
            base.model = value;
            var r = value.GetOne< CardTypeData >();
            // Non-matching cards get no listener and leave modelRarity null, so the hint never
            // shows for them.
            if( r.Rarity.HasValue && r.Rarity.Value == this.rarity )
            {
                this.transform.AddListener<MouseWithinChanged>( this.onMouseWithinChanged );
                this.modelRarity = model.GetOne< CardTypeData >().Rarity;
                this.updateHint();
            }
        }
    }

    protected override void dirtyUpdate()
    {
        this.updateHint();
    }

    protected override void update()
    {
        // While the card is hidden, update forces the hint off; once revealed it re-evaluates
        // instead.
        if( this.Model != null && !this.Model.Revealed )
        {
            if( this.hint.gameObject.activeInHierarchy )
            {
                this.hint.gameObject.SetActive( false );
            }
        }
        else if( this.Model.Revealed )
        {
            this.updateHint();
        }
    }

    private void onMouseWithinChanged( MouseWithinChanged evt )
    {
        if( evt is MouseEnteredEvent )
        {

            this.updateHint();
        }
        else if( evt is MouseExitedEvent )
        {

            this.updateHint();
        }
    }

    private void updateHint()
    {
        // Shows only when the card's revealed state matches the configured phase; the pre-reveal
        // phase restarts the particles on each call.
        if( ( this.model.Revealed && this.revealed ) || ( !this.model.Revealed && !this.revealed ) )
        {
            var shouldShow = this.modelRarity.HasValue && this.modelRarity.Value == this.rarity;

            if( shouldShow )
            {
                if( !this.revealed )
                {
                    this.hint.Clear();
                    this.hint.Play();
                }

                this.hint.gameObject.SetActive( true );
            }
        }
        else
        {

            this.hint.gameObject.SetActive( false );
        }
    }
}
