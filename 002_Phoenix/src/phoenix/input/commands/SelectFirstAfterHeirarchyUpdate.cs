/*
 * Records the parent's version when the command starts and polls once a frame until that version
 * changes. It then gives UI focus to the first Selectable under the parent, in
 * GetComponentsInChildren order, that is active, interactable and passes the predicate. If the
 * parent is gone or no EventSystem exists, nothing is selected.
 */
using System;
using System.Collections;
using System.Linq;
using solnerex.core.commands;
using solnerex.core.util;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.input.commands
{
    /// Waits for the list's item renderers to change, then selects the first one that matches (any active one by default).
    public class SelectFirstAfterHeirarchyUpdate : Command
    {
        private readonly VersionedParentTransform parent;
        private readonly Func<Selectable, bool> predicate;

        public SelectFirstAfterHeirarchyUpdate(VersionedParentTransform parent, Func<Selectable, bool> predicate = null)
        {
            this.parent = parent;
            this.predicate = predicate ?? (s => true);
        }

        protected override IEnumerator execute()
        {
            var version = parent.Version;
            // Unity's overloaded null check means a destroyed parent ends the wait instead of
            // leaving it polling.
            while (parent != null && parent.Version == version)
            {
                yield return null;
            }
            if (parent == null || EventSystem.current == null)
            {
                yield break;
            }
            var toSelect = parent.GetComponentsInChildren<Selectable>().FirstOrDefault(s => s.IsActive() && s.interactable && predicate(s));
            if (toSelect != null)
            {
                EventSystem.current.SetSelectedGameObject(toSelect.gameObject);
            }
        }
    }
}
