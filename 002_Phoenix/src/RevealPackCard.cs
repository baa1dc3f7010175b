/*
 * Drives one card in the opened-pack list: it takes card data from the list layout, shows the card
 * back until revealed, then plays a burst and shows the face. Clicks and prerevealed data both go
 * through Reveal, which runs once per assignment, announces itself with a Revealed bubble event
 * and marks the card's RevealedComponent after burstDelay, whose version change other subscribers
 * watch.
 */
using System;
using System.Collections;
using UnityEngine;

using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commerce.messages;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.data.composition;
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.ids;
using solnerex.core.input.click;
using solnerex.core.layout.itemlist;

using phoenix.commerce;
using phoenix.commerce.data;
using phoenix.data.Cards;
using phoenix.enums;

[RequireComponent( typeof( SubscriptionProvider ) )]
public class RevealPackCard : Subscriber< ArchetypeComponent > , IListItem , IGameObject
{
    [SerializeField] private GameObject unrevealedTransform;
    [SerializeField] private GameObject cardBack;
    [SerializeField] private ParticleSystem revealBurst;
    [SerializeField] private ParticleSystem initialBurst;
    [SerializeField] private float burstDelay = 0.3f;

    private SubscriptionProvider provider;
    private RevealedComponent revealData;

    public class Revealed : BubbleEvent
    {

    }

    private void Awake()
    {
        this.provider = this.GetComponent< SubscriptionProvider >();

        // Clicking the card reveals it; the listener is removed again in onDestroy.
        this.transform.AddListener< ClickedEvent >( this.Reveal );

        this.revealBurst.Stop();
        this.revealBurst.Clear();
        this.revealRun = false;
        this.initialBurst.gameObject.SetActive( false );
    }

    protected override void modelChanged()
    {
        if( this.Model != null )
            this.updateData( this.Model.Composition );
    }

    protected override void start()
    {
        this.StartCoroutine( this.wait() );
    }

    protected override void onDestroy()
    {
        this.transform.RemoveListener< ClickedEvent >( this.Reveal );
    }

    bool revealRun;

    IEnumerator wait()
    {
        yield return new WaitForSeconds( this.initialBurst.main.duration );
    }

    public DataComposition Card { get; private set; }

    private object cachedValue;

    object IListItem.Data
    {
        get
        {
            return Card;
        }
        set
        {
            // Compares by reference, so reassigning the same object does nothing; null clears the
            // cache but keeps the current Card.
            if( value != this.cachedValue )
            {
                this.cachedValue = value;

                if( value != null )
                    updateData( (DataComposition) value );
            }
        }
    }

    /// <summary>
    /// Requires the card to carry a RevealedComponent, which OpenPackCommand adds. Prerevealed
    /// cards still play the burst; unrevealed ones reset revealRun so a reused list item can reveal
    /// again.
    /// </summary>
    private void updateData( DataComposition value )
    {
        this.Card = value;
        this.provider.Data = this.Card;
        this.revealData = this.Card.GetOne< RevealedComponent >();

        if( this.revealData.Revealed )
            this.Reveal();
        else
        {
            this.revealRun = false;
            this.cardBack.SetActive( true );
            this.unrevealedTransform.SetActive( false );
            this.initialBurst.gameObject.SetActive( true );
        }
    }

    public bool Selected { get; set; }

    public int Index { get; set; }

    public void Reveal()
    {
        // Blocks a second reveal from repeated clicks or data updates.
        if( !this.revealRun )
        {
            this.revealRun = true;
            this.transform.DispatchEvent( new Revealed() );
            this.StartCoroutine( this.runReveal() );
        }
    }

    IEnumerator runReveal()
    {
        this.revealBurst.Play();
        // The component is marked revealed only after the delay, so the burst plays before the
        // face appears.
        yield return new WaitForSeconds( this.burstDelay );

        this.revealData.Revealed = true;
        this.cardBack.SetActive( false );
        this.unrevealedTransform.SetActive( true );
    }


    /// <summary>
    /// Clears both the component flag and the run guard so Reveal can run again.
    /// </summary>
    private void reset()
    {
        if( this.revealData != null )
        {
            this.revealData.Revealed = false;
        }
        this.revealRun = false;
    }

    GameObject IGameObject.gameObject => this.gameObject;
    Transform IGameObject.transform => this.transform;
}
