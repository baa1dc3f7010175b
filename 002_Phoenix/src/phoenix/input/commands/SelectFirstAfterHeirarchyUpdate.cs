using System;
using System.Collections;
using System.Linq;
using solnerex.core.commands;
using solnerex.core.util;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.input.commands
{
    /// Once the parent's children have changed, selects the first interactable one (that the predicate accepts, if given).
    public class SelectFirstAfterHeirarchyUpdate : Command
    {
        readonly VersionedParentTransform parent;
        readonly Func<Selectable, bool> predicate;

        public SelectFirstAfterHeirarchyUpdate(VersionedParentTransform parent, Func<Selectable, bool> predicate = null)
        {
            this.parent = parent;
            this.predicate = predicate ?? (s => true);
        }

        protected override IEnumerator execute()
        {
            ulong version = parent.Version;
            while (parent != null && parent.Version == version)
            {
                yield return null;
            }
            if (parent == null || EventSystem.current == null)
            {
                yield break;
            }
            var first = parent.GetComponentsInChildren<Selectable>().FirstOrDefault(s => s.IsInteractable() && predicate(s));
            if (first != null)
            {
                EventSystem.current.SetSelectedGameObject(first.gameObject);
            }
        }
    }
}
