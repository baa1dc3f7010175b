/*
 * Routes UI input on a pack to inspector-assigned UnityEvents, and the active input module decides
 * which input path counts. The module type string is copied from the CurrentInputModuleType
 * component on the current event system whenever this versioned view is dirty-updated. Pointer
 * enter, exit, click and scroll act only under "MouseOrTouch", while select, deselect and submit
 * act only under "Gamepad", so highlight, unhighlight and open each have two sources but only one
 * is live at a time. Drag-end events on this transform become left or right swipes when the drag
 * did not end over UI. Start must run first, because it sets the model and the input manager.
 */
using solnerex.core;
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using solnerex.core.input.drag;
using phoenix.util;
using InputUtil = phoenix.util.InputUtil;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace phoenix
{
/// <summary>
/// The robust handler for how packs react to input.
/// </summary>
public class TriggerPackEventsFromInput
    : VersionedView<CurrentInputModuleType>, 
    IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, 
    ISelectHandler, IDeselectHandler, ISubmitHandler, IScrollHandler
{
    /// <summary>
    /// Highlight and unhighlight fire from pointer enter/exit under mouse or touch, and from
    /// select/deselect under gamepad.
    /// </summary>
    [SerializeField] private UnityEvent highlightPackEvent;
    [SerializeField] private UnityEvent unhighlightPackEvent;
    /// <summary>
    /// Fired by pointer click under mouse or touch, and by submit under gamepad.
    /// </summary>
    [SerializeField] private UnityEvent openPackEvent;
    [SerializeField] private UnityEvent scrollPackUpEvent;
    [SerializeField] private UnityEvent scrollPackDownEvent;
    /// <summary>
    /// The swipe events are raised only from handleDragEnded, for drags that finish away from UI.
    /// </summary>
    [SerializeField] private UnityEvent swipeLeftEvent;
    [SerializeField] private UnityEvent swipeRightEvent;

    private InputManager inputManager;
    /// <summary>
    /// Stays null until the first dirtyUpdate, and no string comparison matches null, so every
    /// handler ignores input until then.
    /// </summary>
    private string currentInputModuleType;

    public string CurrentInputModuleType
    {
        get { return currentInputModuleType; }
    }

    protected override void Start()
    {
        base.Start();
        // GetComponentOrThrow makes a missing CurrentInputModuleType on the event system fail at
        // Start instead of later in a handler.
        Model = 
            GameObjectUtil.GetComponentOrThrow<CurrentInputModuleType>(
            EventSystem.current);

        inputManager = Finder.FindOrThrow<InputManager>();

        // Paired with the RemoveListener in OnDestroy so the handler is not left registered on
        // this transform.
        transform.AddListener<DragEndedEvent>(handleDragEnded);
    }

    private void OnDestroy()
    {
        transform.RemoveListener<DragEndedEvent>(handleDragEnded);
    }

    protected override void dirtyUpdate()
    {
        // Copies the type into a field so each input callback compares a cached string.
        currentInputModuleType = Model.CurrentType;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (currentInputModuleType == "MouseOrTouch")
        {
            if (highlightPackEvent != null)
            {
                highlightPackEvent.Invoke();
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (currentInputModuleType == "MouseOrTouch")
        {
            if (unhighlightPackEvent != null)
            {
                unhighlightPackEvent.Invoke();
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (currentInputModuleType == "MouseOrTouch")
        {
            if (openPackEvent != null)
            {
                openPackEvent.Invoke();
            }
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (currentInputModuleType == "Gamepad")
        {
            if (highlightPackEvent != null)
            {
                highlightPackEvent.Invoke();
            }
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (currentInputModuleType == "Gamepad")
        {
            if (unhighlightPackEvent != null)
            {
                unhighlightPackEvent.Invoke();
            }
        }
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (currentInputModuleType == "Gamepad")
        {
            if (openPackEvent != null)
            {
                openPackEvent.Invoke();
            }
        }
    }

    public void OnScroll(PointerEventData eventData)
    {
        if (currentInputModuleType == "MouseOrTouch")
        {
            // Only vertical scroll counts. A y delta of +1 fires scroll up and -1 fires scroll
            // down. A y of 0, including a horizontal-only scroll, fires neither.
            if (scrollPackUpEvent != null && eventData.scrollDelta.y > 0)
            {
                scrollPackUpEvent.Invoke();
            }
            else if (scrollPackDownEvent != null && eventData.scrollDelta.y < 0)
            {
                scrollPackDownEvent.Invoke();
            }
        }
    }

    private void handleDragEnded(DragEndedEvent evt)
    {
        // A cursor value from the input manager is read as the drag ending over UI, and then no
        // swipe is raised.
        bool dragEndedOverUI = inputManager.Cursor.HasValue;
        if (!dragEndedOverUI)
        {
            if (currentInputModuleType == "MouseOrTouch")
            {
                // A swipe direction that is neither Left nor Right raises no event.
                InputUtil.SwipeDirection swipeDirection = InputUtil.GetSwipeDirection(evt);

                if (swipeDirection == InputUtil.SwipeDirection.Left)
                {
                    swipeLeftEvent.Invoke();
                }
                else if (swipeDirection == InputUtil.SwipeDirection.Right)
                {
                    swipeRightEvent.Invoke();
                }
            }
        }
    }


}

}
