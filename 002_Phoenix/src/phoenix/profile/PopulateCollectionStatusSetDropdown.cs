/*
 * Builds the set dropdown when the collection model changes. One combo box item is added per set,
 * using its localized name. Each created node's ChangeDisplayedSetOnSelect then receives its index
 * and the dropdown, so choosing a node writes DisplayedSet and closes the dropdown.
 */
using UnityEngine;

namespace phoenix.profile
{
    public class PopulateCollectionStatusSetDropdown : Subscriber<CollectionProgressData>
    {
        [SerializeField]
        private BasicComboBox comboBox;
        [SerializeField]
        private GameObject dropdown;
        [SerializeField]
        private Transform contentAnchorTransform;

        protected override void modelChanged()
        {
            for(int i=0; i < model.SetCount; i++)
            {
                string localizedSet = model.GetLocalizedSetName(i);
                comboBox.AddItem(localizedSet, false, contentAnchorTransform);
            }

            // Each node's position in CreatedNodes is passed as its set index, so node order must
            // match the order in which items were added.
            for (int i = 0; i < comboBox.CreatedNodes.Count; i++)
            {
                GameObject newButton = comboBox.CreatedNodes[i];
                // Every created node needs a ChangeDisplayedSetOnSelect component, because
                // GetComponent yields null otherwise and the call then throws.
                newButton.GetComponent<ChangeDisplayedSetOnSelect>().Initialize(i, dropdown);
            }            
        }
    }

    public class ChangeDisplayedSetOnSelect : Subscriber<CollectionProgressData>
    {
        private GameObject dropdown;
        private int setToDisplay = -1; // -1 == all sets

        public void Initialize(int setToDisplay, GameObject dropdown)
        {
            this.setToDisplay = setToDisplay;
            this.dropdown = dropdown;
        }

        /// <summary>
        /// Writes the stored index into the shared model, then hides the dropdown that Initialize
        /// supplied.
        /// </summary>
        public void Event_ChangeDisplayedSet()
        {
            model.DisplayedSet = setToDisplay;            
            dropdown.SetActive(false);
        }
    }
}
