/*
 * Fills the stinger label with localized begin-match text that includes the current match's game
 * number.
 */
using solnerex.core;
using phoenix.data;
using UnityEngine;

namespace phoenix.match.animation.stinger
{
    [RequireComponent(typeof(FreeTypePluginTextArea))]
    class MatchRoundText : MonoBehaviour
    {
        #region Fields

        FreeTypePluginTextArea label;

        #endregion

        #region MonoBehaviour

        void Awake()
        {
            label = GetComponent<FreeTypePluginTextArea>();
        }

        /// <summary>
        /// Runs after Awake has cached the label, so the text is set once when the object starts.
        /// </summary>
        void Start()
        {
            label.Text = L.LT("match.stinger.beginmatch", CurrentMatch.Find().GameNumber);
        }

        #endregion
    }
}
