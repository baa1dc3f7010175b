/*
 * Rerolls the quest whose reroll renderer sits two levels above the currently selected UI object.
 * The method returns silently when nothing is selected, when either parent is missing, when the
 * renderer is absent, or when the renderer reports that a reroll is not allowed.
 */
using solnerex.core.settings.serverSettings.definitions;
using solnerex.core.util;
using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix.dailyQuests {
    public class RerollSelectedQuest : MonoBehaviour {
		public void RerollQuest() {
			GameObject selectedObject = EventSystem.current.currentSelectedGameObject;

		    if (selectedObject == null) {
			    return;
		    }

		    Transform parent = selectedObject.transform.parent;

		    if (parent == null) {
			    return;
		    }

		    Transform parentParent = parent.parent;

		    if (parentParent == null) {
			    return;
		    }

		    RerollButtonQuestRenderer rerollRenderer = parentParent.GetComponent<RerollButtonQuestRenderer>();

		    if (rerollRenderer == null) {
			    return;
		    }

		    if (rerollRenderer.CanReroll) {
			    rerollRenderer.Reroll();
		    }			
		}
    }
}
