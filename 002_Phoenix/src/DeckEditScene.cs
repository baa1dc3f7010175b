using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.settings.serverSettings.definitions;
using phoenix;
using phoenix.CardView;
using phoenix.data;
using phoenix.data.deck.validation;
using phoenix.DeckEditor.composition;
using phoenix.DeckEditor.dialogs;
using phoenix.deckeditor.commands;
using phoenix.deckEditor;
using phoenix.deckeditor.data;
using phoenix.enums;
using phoenix.preferences;
using phoenix.UI.globalNav;
using phoenix.UI.itemlist;
using UnityEngine;

/// <summary>
/// The deck editing scene, used for constructing new decks and editing existing decks.
/// </summary>
[RequireComponent(typeof(SubscriptionProvider))]
public class DeckEditScene : MonoBehaviour
{
    /// <summary>
    /// Gets the Model associated with this scene.
    /// </summary>
    /// <value>The Model.</value>
    public IDeckEditorModel Model { get; private set; }

    public bool DraftSidedeck { get; private set; }

    /// <summary>
    /// True if we are Sidedecking.
    /// </summary>
    /// <value><c>true</c> if sidedecking; otherwise, <c>false</c>.</value>
    public static bool Sidedecking
    {
        get
        {
            DeckEditScene scene;
            if (Finder.TryFind(out scene))
            {
                // True only when a scene exists and its model is an EditDeckFromSidedeck.
                return scene.Model is EditDeckFromSidedeck;
            }
            return false;
        }
    }

    [SerializeField] private CardTileItemListArea deckTileListArea;

    /// <summary>
    /// Gets the mode that was used to launch the deckbuilder.
    /// </summary>
    /// <value>The selected mode.</value>
    public DeckBuilderConfig.Mode SelectedMode { get; private set; }

    public CardTileItemListArea DeckTileListArea
    {
        get { return deckTileListArea; }
    }

    /// <summary>
    /// Gets or sets the in progress validation utility.
    /// </summary>
    /// <value>The in progress validation utility.</value>
    public DeckValidator InProgressValidator { get; private set; }

    /// <summary>
    /// Gets or sets the validator.
    /// </summary>
    /// <value>The validator.</value>
    public DeckValidator Validator { get; private set; }

    /// <summary>
    /// Gets the number of initial cards.
    /// </summary>
    /// <value>The number of initial cards.</value>
    public int InitialDeckCount { get; private set; }

    /// <summary>
    /// Gets the initial colors of the deck.
    /// </summary>
    /// <value>The initial colors.</value>
    public ICollection<Colors> InitialDeckColors = new HashSet<Colors>(ColorsComparer.Default);

    /// <summary>
    /// The zoomed card controller.
    /// </summary>
    public ZoomedCardController ZoomedCard;

    private ToastMessage existingToast;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake ()
    {
		var prov = Finder.FindOrThrow<EditDeckProvider> ();
		var config = prov.Config;
		// Clears the provider's config after reading it, so each config is consumed by one scene.
		prov.Config = null;
		
		// setup data
        Model = config.Model;
        SelectedMode = config.SelectedMode;
        InProgressValidator = config.InProgressValidator;
        Validator = config.Validator;
        DraftSidedeck = config.IsDraftSidedeck;        
        
        // The model is loaded and given its mode filter before its Composition is handed to the
        // SubscriptionProvider.
        Model.Load (config.DeckToLoad);
        // Add mode filter
        var modeFilter = config.SelectedMode == DeckBuilderConfig.Mode.Draft ? GameModes.Draft : GameModes.Normal;
        Model.Composition.Add(new GameModeData(modeFilter));
        GetComponent<SubscriptionProvider> ().Data = Model.Composition;
        
	    InitialDeckCount = 0;
        
	    if (config.DeckToLoad != null)
	    {
	        // A loaded deck must contain GeneralPile here, because there is no fallback as there
	        // is in DeckColorsData.
	        InitialDeckCount = config.DeckToLoad.Piles["GeneralPile"].Count;
            InitialDeckColors = new HashSet<Colors>(config.DeckToLoad.GetOne<DeckColorsData>(), ColorsComparer.Default);
	    }
        
        var attrs = Model.Composition.GetOne<deckeditor.data.DeckAndSideboardCards>();
        // Preselects the colour filter with every colour present in the deck and sideboard.
        foreach (var col in attrs.GetAllColors ())
        {
            Model.Composition.GetOne<deckeditor.data.ColorFilterData>().SelectedValues.Add(col);
        }
    }

    /// <summary>
    /// Runs the mana wizard.
    /// </summary>
    public void RunManaWizard()
    {
        Model.RunManaWizard();
    }

    /// <summary>
    /// Starts true, so nothing runs on the first frame. The wizard runs only when
    /// DisableAdvancedDeckBuilder changes to true.
    /// </summary>
    private bool cachedManaWizard = true;

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update ()
	{
        if (cachedManaWizard != (bool)Prefs.Instance.DisableAdvancedDeckBuilder)
        {
            cachedManaWizard = (bool)Prefs.Instance.DisableAdvancedDeckBuilder;
            if(cachedManaWizard)
            {
                RunManaWizard();
            }
        }
	}

    /// <summary>
    /// Exports the deck or sidedeck to clipboard
    /// </summary>
    public void ExportDeck() {
        // Model.Deck and Model.Sideboard must be a DeckSource and a SideboardModeSource here, or
        // the casts throw.
        var archetypes = new Dictionary<ArchetypeID, PhoenixCardArchetype>();
        foreach (var card in ((DeckSource)Model.Deck).CardsByArchID) {
            archetypes.Add(card.Key, card.Value);
        }
        // Deck entries take precedence. The sideboard adds only archetypes not already present,
        // since Add throws on a duplicate key.
        foreach (var card in ((SideboardModeSource)Model.Sideboard).CardsByArchID) {
            if (!archetypes.ContainsKey(card.Key)) {
                archetypes.Add(card.Key, card.Value);
            }
        }
         
        var command = new deckbuilder.commands.ExportDeckCommand(Model.InProgressPiles, archetypes);
        CommandUtil.Execute(command);
        Clipboard.SetText(command.ExportString, false);
        // Shows at most one toast at a time. Exporting again while one is showing only updates the
        // clipboard.
        if (existingToast == null || existingToast.Completed) {
            var toaster = Finder.FindOrThrow<Toaster> ();
            var message = L.LT("deckbuilder.export.succeeded");
            existingToast = new ToastMessage(toaster.ToastMessagePrefab, message, toaster.transform);
            CommandUtil.Execute(existingToast);
        }
    }
}
