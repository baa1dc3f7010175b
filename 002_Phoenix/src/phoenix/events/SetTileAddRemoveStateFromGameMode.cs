/*
 * Enables or disables a tile's add and remove buttons, along with their hover cursors, based on
 * the current game mode. Start runs as a coroutine. If a DraftModeProvider exists, it waits frame
 * by frame for draft data carrying GameModeData and then picks the state; with no provider, both
 * buttons end up enabled.
 */
using System.Collections;
using phoenix.data;
using phoenix.data.draft;
using phoenix.enums;
using phoenix.preferences;
using phoenix.projects.phoenix.data.UI;
using solnerex.core;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.events
{
    public class SetTileAddRemoveStateFromGameMode : MonoBehaviour
    {
        [SerializeField]
        private Button removeButton;
        [SerializeField]
        private CursorOnHover removeCursorHover;
        [SerializeField]
        private Button addButton;
        [SerializeField]
        private CursorOnHover addCursorHover;

        private IEnumerator Start()
        {
            var addVisible = true;
            var removeVisible = true;
            DraftModeProvider draftModeProvider;
            
            if (Finder.TryFind(out draftModeProvider))
            {
                // The wait has no timeout, so the buttons keep their scene-set state until the
                // data arrives.
                while (draftModeProvider.DraftData == null || !draftModeProvider.DraftData.Has<GameModeData>())
                {
                    yield return null;
                }

                var gameModeData = draftModeProvider.DraftData.GetOne<GameModeData>();
                switch (gameModeData.Mode)
                {
                    // Draft blocks adding and allows removing only while the advanced deck builder
                    // preference is not disabled; Forge blocks both, and any other mode leaves
                    // both enabled.
                    case GameModes.Draft:
                        addVisible = false;
                        removeVisible = !Prefs.Instance.DisableAdvancedDeckBuilder.Get().Get();
                        break;
                    case GameModes.Forge:
                        addVisible = false;
                        removeVisible = false;
                        break;
                }
            }

            addButton.interactable = addVisible;
            addCursorHover.enabled = addVisible;
            removeButton.interactable = removeVisible;
            removeCursorHover.enabled = removeVisible;
        }
    }
}
