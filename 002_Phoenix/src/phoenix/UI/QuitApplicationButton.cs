/*
 * Resigns from any running match before logging and quitting the application.
 */
using UnityEngine;
using phoenix.commerce.commands;
using solnerex.core;
using solnerex.core.commands;
using phoenix.match.commands;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.renderer.configData;


namespace phoenix.UI
{
    /// <summary>
    ///  Handles resigning
    /// </summary>
    public class QuitApplicationButton: MonoBehaviour
    {
	    public void QuitGame()
	    {
		    surrenderGame();
		    Debug.Log( "Quitting Game" );
		    Application.Quit();
	    }

	    private void surrenderGame()
	    {
		    CurrentMatch match;
		    bool gameFound = Finder.TryFind<CurrentMatch>(out match);
		    // Returns early when no match is found and sidedecking is off, or when sidedecking is
		    // off and the match is not in play; otherwise a multigame match is resigned as a whole
		    // and anything else as a single game by its game id.
		    if(!gameFound && !DeckEditScene.Sidedecking)
		    {
			    return;
		    }
		    else if(!DeckEditScene.Sidedecking && !match.InMatch)
		    {
			    return;
		    }
		    else if( match.MultigameMatch )
		    {
			    CommandUtil.Execute( new ResignMatchCommand( match.GameID ) );
		    }
		    else
		    {
			    CommandUtil.Execute( new ResignGameCommand( match.GameID ) );
		    }
	    }
    }
}
