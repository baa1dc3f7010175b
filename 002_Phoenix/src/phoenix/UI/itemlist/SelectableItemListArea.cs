/*
 * Before an item is removed from a list, works out which neighbouring item should be selected
 * next. It then runs a command that selects the first matching Selectable under the renderer
 * parent once the hierarchy updates. Subclasses supply the data list and how a Selectable matches
 * a data item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


using solnerex.core.commands;
using solnerex.core.util;

using phoenix.input.commands;

namespace phoenix.UI.itemlist {
public abstract class SelectableItemListArea<T> : MonoBehaviour {

		[SerializeField]
		VersionedParentTransform itemRendererParentTransform;

		abstract protected ISelectableItemListProvider<T> itemListProvider {get;}
		abstract protected bool selectableMatchesData(Selectable selectable, T data);

		public void OnItemWillBeRemoved(T removedItem) {
			if(itemRendererParentTransform == null) {
				Debug.LogErrorFormat("SelectableItemListArea {0} needs to know the parent transform of the item renderers to handle selection after removal properly.", this.gameObject.name);
				return;
			}
			Func<Selectable, bool> selectAfterRemovalPredicate = createSelectAfterRemovalPredicate(removedItem);
			if(selectAfterRemovalPredicate== null) {
				return;
			}
			CommandUtil.Execute(new SelectFirstAfterHeirarchyUpdate(itemRendererParentTransform, selectAfterRemovalPredicate));
		}
		
		/// <summary>
		/// Removing the last entry selects the entry before it. Otherwise the lambda reads the
		/// entry at the removed index when it runs, which is the following item once removal has
		/// happened. With four items, removing index 3 selects index 2. If the item is missing or
		/// the list holds one item, this returns null and nothing is selected.
		/// </summary>
		Func<Selectable, bool> createSelectAfterRemovalPredicate(T removedItem) {
			var removedIndex = this.itemListProvider.SelectableListData.IndexOf(removedItem) ;
			if(removedIndex == -1) {
				Debug.LogError("SelectableItemListArea trying to handle removal of an item that is not in the data list.");
				return null;
			}
			if(this.itemListProvider.SelectableListData.Count == 1) {
				return null;
			}
			Func<Selectable, bool> selectAfterRemovalPredicate;
			if(removedIndex == this.itemListProvider.SelectableListData.Count - 1) {
				selectAfterRemovalPredicate = s => this.selectableMatchesData(s , this.itemListProvider.SelectableListData[removedIndex - 1]);
			} else {
				selectAfterRemovalPredicate = s => this.selectableMatchesData(s, this.itemListProvider.SelectableListData[removedIndex]);
			}
			return selectAfterRemovalPredicate;
		}
	}
}
