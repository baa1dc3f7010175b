/*
 * Keeps a count of how many copies of each archetype the player has seen, stored in PlayerPrefs
 * per account and archetype, and raises OnSeenOwnedCountChanged whenever a stored count changes.
 * The first initialization for an account copies every current collection total in as seen. After
 * that, purchases and zooming a collection card raise an archetype's seen count to the actual
 * owned count. Start must run first, since those paths read the collection and session it finds.
 */
using solnerex.core.session;
using solnerex.core.collection;
using solnerex.core.account;
using solnerex.core.archetypes;
using UnityEngine;


namespace phoenix
{
public class LocalCollectionViewState : MonoBehaviour, IGameManager 
{
    public UnityEventArchID OnSeenOwnedCountChanged;

    /// <summary>
    /// Looked up through Finder on every access rather than cached.
    /// </summary>
    public static LocalCollectionViewState Instance { get { return solnerex.core.Finder.TryFind<LocalCollectionViewState>(); } }

    Collection collection;

    SessionProvider session;

    void Start()
    {
        session = SessionProvider.Find();
        session.AddListener<solnerex.core.commerce.messages.incoming.ArchetypesPurchased>(onArchetypesPurchased);

        collection = Collection.Find();
    }

    void OnDestroy()
    {
        if (session != null)
        {
            session.RemoveListener<solnerex.core.commerce.messages.incoming.ArchetypesPurchased>(onArchetypesPurchased);
        }
    }

    #region public methods
    public int GetOwnedCountLastSeenByPlayer(ArchetypeID archID)
    {
        var key = getPrefKeyForArchetypeCount(archID);

        // A missing key is written as 0 before returning, so an archetype never stored reads as 0
        // and has a key from then on.
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 0);
            return 0;
        }
        else
        {
            return PlayerPrefs.GetInt(key);
        }
    }

    public void SetOwnedCountSeenByPlayer(ArchetypeID archID, int count)
    {
        var key = getPrefKeyForArchetypeCount(archID);
        // The key is written and the event raised only for a new key or a changed value, so
        // storing the same count again fires nothing.
        if (!PlayerPrefs.HasKey(key) || PlayerPrefs.GetInt(key) != count)
        {
            PlayerPrefs.SetInt(key, count);
            this.OnSeenOwnedCountChanged.Invoke(archID);
        }
    }

    public void FlushData()
    {
        // PlayerPrefs writes are held in memory until Save persists them.
        PlayerPrefs.Save();
    }

    public void AttemptFirstTimeInitialization()
    {
        var key = getPrefKeyForEverInitializedFlag();
        // The per-account flag makes this run once per account: every archetype in the collection
        // gets its current Total stored as seen, then the flag is set and saved at once.
        if (!PlayerPrefs.HasKey(key))
        {
            foreach(var archCount in this.collection.CardCounts)
            {
                this.SetOwnedCountSeenByPlayer(archCount.Key, archCount.Value.Total);
            }

            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
        }
    }

    public void Event_OnPlayerZoomsCollectionCard(ArchetypeID archID)
    {
        forceUpdateCurrentSeenCount(archID);
    }
    #endregion

    #region session event handlers    
    void onArchetypesPurchased(solnerex.core.commerce.messages.incoming.ArchetypesPurchased msg)
    {
        foreach(var archCount in msg.Archetypes)
        {
            forceUpdateCurrentSeenCount(archCount.Key);
        }
    }
    #endregion

    #region private convenience
    private void forceUpdateCurrentSeenCount(ArchetypeID archID)
    {
        this.SetOwnedCountSeenByPlayer(archID, getCurrentActualOwnedCount(archID));
    }

    private int getCurrentActualOwnedCount(ArchetypeID archID)
    {
        return this.collection.GetTotalCount(archID);
    }

    private string getPrefKeyForArchetypeCount(ArchetypeID archID)
    {
        // Example: for account A and archetype X the key is "accountA_archetypeX_SeenCount", built
        // from the IDs' string forms.
        return string.Format("{0}_{1}_SeenCount", getPrefKeyAccountElement(), getPrefKeyArchetypeElement(archID));
    }

    private string getPrefKeyForEverInitializedFlag()
    {
        return getPrefKeyAccountElement() + "_everLocallyInitialized";
    }

    private string getPrefKeyArchetypeElement(ArchetypeID archID)
    {
        return "archetype" + archID;
    }

    private string getPrefKeyAccountElement()
    {
        // Prefixed so that keys stored for different accounts are not reused between them.
        return "account" + this.getLocalPlayerAccountID();
    }    

    private AccountID getLocalPlayerAccountID()
    {
        // Throws if no AccountProvider is found; the account is read each time a key is built, so
        // keys follow whichever account is current.
        return solnerex.core.Finder.FindOrThrow<solnerex.core.account.AccountProvider>().Account.AccountID;
    }
    #endregion
}

}
