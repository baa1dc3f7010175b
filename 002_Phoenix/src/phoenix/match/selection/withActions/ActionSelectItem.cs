/*
 * One entry in the action list that shows its action's description; setting Data also refreshes
 * the label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


using solnerex.core.match.selection;
using solnerex.core.match;

namespace phoenix.match.selection.withActions
{
    public class ActionSelectItem : MonoBehaviour
    {
        #region Serialized Properties
        [SerializeField]
        Text Name;
        #endregion
        
        SelectableAction data;
        public SelectableAction Data {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
                // "$$$" markers are stripped from the description before it is passed to L.LT.
                Name.text = L.LT(Data.Description.Replace("$$$", string.Empty));
            } 
        }
    }
}
