/*
 * Forwards highlight, unhighlight and open actions to UnityEvents set in the inspector, but only
 * for the input scheme currently active. Start binds the model to the EventSystem's
 * CurrentInputModuleType, and dirtyUpdate copies its type string into a field. Pointer handlers
 * fire only for "MouseOrTouch", while select, deselect and submit fire only for "Gamepad", so one
 * action is never reported through both paths.
 */
namespace phoenix {
	using solnerex.core.input.compositeModule;
	using UnityEngine.EventSystems;

	public class PackOpenButton : VersionedView<CurrentInputModuleType>, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, ISubmitHandler {

		[UnityEngine.SerializeField] private UnityEngine.Events.UnityEvent highlightPackEvent = null;	//event callback when pack is highlighted
		[UnityEngine.SerializeField] private UnityEngine.Events.UnityEvent unhighlightPackEvent = null;	// event callback when pack is unhighlighted
		[UnityEngine.SerializeField] private UnityEngine.Events.UnityEvent openPackEvent = null;	// event callback when pack is opened
		
		/// <summary>
		/// Stays null until dirtyUpdate first runs, and every handler ignores events while it
		/// matches neither type string.
		/// </summary>
		string currentInputModuleType;

		protected override void Start()
		{
			base.Start();
			// The model must come from the EventSystem object, since the input type is looked up
			// there rather than on this button.
			Model = EventSystem.current.GetComponentOrThrow<CurrentInputModuleType>();
		}

		protected override void dirtyUpdate()
		{
			currentInputModuleType = Model.CurrentType;
		}

		/// <summary>
		/// A pointer entering is treated as highlighting the pack only when mouse or touch is the
		/// active input.
		/// </summary>
		public void OnPointerEnter (PointerEventData eventData) {
			if(currentInputModuleType == "MouseOrTouch" && highlightPackEvent != null)
				highlightPackEvent.Invoke();
		}
		
		public void OnPointerExit (PointerEventData eventData) {
			if(currentInputModuleType == "MouseOrTouch" && unhighlightPackEvent != null)
				unhighlightPackEvent.Invoke();
		}

		public void OnPointerClick (PointerEventData eventData) {
			if(currentInputModuleType == "MouseOrTouch" && openPackEvent != null)
				openPackEvent.Invoke();
		}

		/// <summary>
		/// Gamepad navigation selecting the button plays the same role as pointer enter.
		/// </summary>
		public void OnSelect( BaseEventData eventData )
		{
			if(currentInputModuleType == "Gamepad" && highlightPackEvent != null)
				highlightPackEvent.Invoke();
		}
		
		public void OnDeselect( BaseEventData eventData )
		{
			if(currentInputModuleType == "Gamepad" && unhighlightPackEvent != null)
				unhighlightPackEvent.Invoke();
		}

		public void OnSubmit( BaseEventData eventData )
		{
			if(currentInputModuleType == "Gamepad" && openPackEvent != null)
				openPackEvent.Invoke();
		}
	}
}
