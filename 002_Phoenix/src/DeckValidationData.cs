/*
 * Answers deck-validity questions for the deck in its owning composition. ClientValid runs the
 * constructed validator on the deck's piles after the pile specification is stripped, and demo
 * mode forces it true. ValidForEvent is a plain flag set from outside, and ValidationEnabled
 * mirrors the session options.
 */
using deckbuilder;
using solnerex.core.data.composition;
using solnerex.core.deck;
using phoenix.data;
using phoenix.data.deck;
using phoenix.enums;
using phoenix.match;
using phoenix.data.deck.validation;
using phoenix.preferences;

public class DeckValidationData : DataComponent
{
    readonly SessionOptions sessionOptions;
    bool validForEvent;

    public DeckValidationData(SessionOptions sessionOptions)
    {
        this.sessionOptions = sessionOptions;
    }

    public bool ClientValid
    {
        get
        {
            var deck = GetOne<DeckComponent>();
            return DeckValidationFactory.GetConstructedValidator().Validate( DeckUtil.StripPileSpecification( deck.Piles ) ) || Prefs.Instance.DemoModeAvailable;
        }
    }

    public bool ValidForEvent
    {
        get { return validForEvent; }
        set { validForEvent = value; }
    }

    public bool ValidationEnabled
    {
        get { return sessionOptions.DeckValidationEnabled; }
    }
}
