/*
 * Sets the Text title once at Start from the current match's game mode, which it looks up through
 * Finder.FindOrThrow.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using phoenix.data;
using phoenix.enums;

namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// Sets the title of the PVP toast based upon game mode.
	/// </summary>
    [RequireComponent( typeof(Text) ) ]
    class PVPToastTitle : MonoBehaviour
    {
        void Start()
        {
            var match = Finder.FindOrThrow<CurrentMatch>();
            switch( match.Mode )
            {
                // Draft uses draftTitleToken. Casual and Ranked share rankedTitleToken. Any other
                // mode logs an error and falls back to the fixed text "Wins".
                case GameModes.Draft:   GetComponent<Text>().text = L.LT(draftTitleToken); break;
                case GameModes.Casual:
                case GameModes.Ranked:  GetComponent<Text>().text = L.LT(rankedTitleToken); break;
                default:
                        Debug.LogError("No toast title label for gamemode " + match.Mode);
                        GetComponent<Text>().text = "Wins";
                        break;

            }
        }

        [SerializeField]
        string rankedTitleToken = "toaster.rankedwin.title";
        [SerializeField]
        string draftTitleToken = "toaster.draftwin.title";
    }
}
