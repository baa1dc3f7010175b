/*
 * Passes each drag event to the nearest ScrollRect above this object, so a drag that starts inside
 * a nested scroll view still moves the enclosing one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.ui {
	[RequireComponent(typeof(ScrollRect))]
	public class BubbleDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	
		public void OnBeginDrag(PointerEventData eventData) {
			// The lookup starts at the parent because GetComponentInParent on this transform would
			// return the ScrollRect required on this object itself. The lookup runs again for
			// every event and is not cached.
			ScrollRect parentScrollRect = transform.parent != null ? transform.parent.GetComponentInParent<ScrollRect>() : null;
			if(parentScrollRect!=null)
				parentScrollRect.OnBeginDrag(eventData);
		}
		
		public void OnDrag(PointerEventData eventData) {
			ScrollRect parentScrollRect = transform.parent != null ? transform.parent.GetComponentInParent<ScrollRect>() : null;
			if(parentScrollRect!=null)
				parentScrollRect.OnDrag(eventData);
		}
		
		public void OnEndDrag(PointerEventData eventData) {
			ScrollRect parentScrollRect = transform.parent != null ? transform.parent.GetComponentInParent<ScrollRect>() : null;
			if(parentScrollRect!=null)
				parentScrollRect.OnEndDrag(eventData);
		}
	}
}
