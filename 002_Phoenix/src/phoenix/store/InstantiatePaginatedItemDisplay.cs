/*
 * Base for paged lists of instantiated items. A subclass reports the item count and builds one
 * object per item index. This class tracks the current page and, on every page change, destroys
 * and rebuilds the visible objects. Fixed objects from createNonProductInstances are added ahead
 * of the page's items, and sibling order follows that list. The first item can optionally be
 * selected after each rebuild.
 */
using solnerex.core.commands;
using solnerex.core.util;
using System;
using System.Collections.Generic;
using UnityEngine;
using phoenix.input.commands;

namespace phoenix.store
{
	public abstract class InstantiatePaginatedItemDisplay : MonoBehaviour {
		[SerializeField]
		protected GameObject itemPrefab;

		[SerializeField]
		protected int countPerPage = 6;

		[SerializeField]
		protected bool selectFirstAfterUpdate = false;

		protected int itemCount;

        protected VersionedParentTransform versionedParent;

		public int CurrentPage { get; protected set; }

		protected readonly List<GameObject> instances = new List<GameObject>();

		public int PagesLength {
			get {
				// Rounds up: 13 items at 6 per page give 3 pages, and zero items give 0 pages.
				return Mathf.CeilToInt ((float)itemCount / (float)this.countPerPage);
			}
		}
		public void Event_DecrementDisplay() {
			this.CurrentPage--;

			// Clamps at the first page, then rebuilds even if the page did not change.
			if(this.CurrentPage <= 0) {
				this.CurrentPage = 0;
			}

			this.createItems();
		}

		public void Event_IncrementDisplay() {
			this.CurrentPage++;


			// Clamps at the last page. With zero pages the index is left to grow, but createItems
			// caps start at itemCount, so no items are shown.
			if(this.CurrentPage >= this.PagesLength && this.PagesLength != 0) {
				this.CurrentPage = this.PagesLength - 1;
			}

			this.createItems();
		}

		protected virtual void Start () {
			this.versionedParent = this.GetComponent<VersionedParentTransform> ();
			
			this.itemCount = this.setupItemList ();

			// Items are created at startup only when the subclass reports at least one.
			if (this.itemCount > 0) {
				this.createItems ();
			} else {
				Debug.LogWarning ("No items to display for this paginated item list!");
			}
		}

		protected void createItems() {
			foreach (GameObject g in this.instances) {
				UnityEngine.Object.Destroy(g.gameObject);
			}
			this.instances.Clear();

			// Page 2 with 6 per page and 14 items gives start 12 and end 14; a page past the end
			// gives start equal to end and no items.
			int start = Math.Min(countPerPage*CurrentPage, itemCount);
			int end = Math.Min(start+countPerPage, itemCount);
            this.instances.AddRange(createNonProductInstances());
			for(int i = start; i < end; i++){
				this.instances.Add (this.createInstance(i));
			}

			// Sibling order follows list order, which puts the non-product objects first.
			for(int i =0; i< instances.Count; i++){
				this.instances[i].transform.SetSiblingIndex(i);
			}

            if (this.selectFirstAfterUpdate) {		
                // When this object has no VersionedParentTransform, one is taken from the items'
                // parent.
                if (this.versionedParent == null && this.instances.Count > 0) {
                    this.versionedParent = GameObjectUtil.GetComponentForced<VersionedParentTransform>(this.instances[0].transform.parent);
                }
                CommandUtil.Execute(new SelectFirstAfterHeirarchyUpdate(this.versionedParent));
            }
		}

		protected abstract int setupItemList ();

		protected abstract GameObject createInstance(int productIndex);
		protected virtual GameObject[] createNonProductInstances() {
			return new GameObject[0];
		}
	}
}
