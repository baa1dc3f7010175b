using System.Collections;
using deckeditor.data;
using solnerex.core;
using solnerex.core.match.selection;
using phoenix.data;
using phoenix.selection.node;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.deckeditor.renderer
{
    /// <summary>
    ///     A text renderer that shows text at the top of the deck editor supporting the "done" button
    /// </summary>
    [RequireComponent(typeof (Text))]
    public class SideDeckDoneText : Subscriber<DeckSave>
    {
        [SerializeField] private string doneToken = "sidedeck.doneButtonLabel";
        [SerializeField] private string readyToken = "sidedeck.readyforgame";

        private Selection selection;
        private CurrentMatch currentMatch;

        private Text text;

        protected override void start()
        {
            base.start();
            selection = Finder.FindOrThrow<Selection>();
            currentMatch = Finder.FindOrThrow<CurrentMatch>();

            this.text = GetComponent<Text>();
            // This default label stays unless the selection later reports ready.
            this.text.text = L.LT(doneToken);
            
            // This could either be initial load of the sidedecking, or after deck made from game result.
            if (selection.CurrentChoice != null || currentMatch.InMatch)
            {
                // With no choice and no match, nothing is watched and the label never changes.
                StartCoroutine(monitorSelection());
            }
        }
        /// <summary>
        ///     Watch the selection, updating text to include the game # when ready
        /// </summary>
        private IEnumerator monitorSelection()
        {
            // Waits frame by frame until a choice exists and is ready; the cast assumes that
            // choice is an ISideboardChoice.
            while (selection.CurrentChoice == null || !((ISideboardChoice) selection.CurrentChoice).IsReady)
            {
                yield return null;
            }

            // CurrentMatch.GameNumber is incremented on victory screen, so +1 here for readable game #
            text.text = L.LT(readyToken, currentMatch.GameNumber + 1);
        }
    }
}
