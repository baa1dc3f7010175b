/*
 * Shows or hides the opponent emote options through a toggle parameter. Selecting toggles it only
 * in PvP matches (read once in Start), while hiding always sets it to false.
 */
using solnerex.core;
using solnerex.core.animation;
using phoenix.data;
using UnityEngine;

namespace phoenix.match.emotes
{
    public class DisplayOpponentEmoteOptionsOnSelect : MonoBehaviour
    {
        [SerializeField]
        private ToggleParameterBehaviour toggleParam;

        private bool isPvPGame;

        private void Start()
        {
            isPvPGame = Finder.FindOrThrow<CurrentMatch>().IsPVPGame;
        }

        public void Event_DisplayEmote()
        {
            if (isPvPGame)
            {
                toggleParam.Toggle();
            }
        }

        public void Event_HideEmote()
        {
            toggleParam.SetParameter(false);
        }
    }
}
