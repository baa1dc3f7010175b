/*
 * Opens an advanced filter dialog under the object tagged DialogRoot, waits frame by frame until
 * the dialog reports closed, then destroys it.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using phoenix.DeckEditor.dialogs;
using UnityEngine;

namespace phoenix.deckeditor.commands
{
    /// <summary>
    /// Shows advanced filters.
    /// </summary>
    public class ShowAdvancedFilters : Command
    {
        private readonly AdvancedFilterDialog dialogPrefab;

        public ShowAdvancedFilters(AdvancedFilterDialog dialogPrefab)
        {
            this.dialogPrefab = dialogPrefab;
        }

        protected override IEnumerator execute()
        {
            // An object tagged DialogRoot must exist when the command runs.
            var root = GameObject.FindGameObjectWithTag("DialogRoot").transform;
            var dialogInstance = GameObjectUtil.Instantiate<AdvancedFilterDialog>(dialogPrefab, root);
            while (!dialogInstance.Closed)
            {
                yield return null;
            }
            // The command destroys the instance it created, so closing the dialog alone does not
            // remove it.
            Object.Destroy(dialogInstance.gameObject);
        }
    }
}
