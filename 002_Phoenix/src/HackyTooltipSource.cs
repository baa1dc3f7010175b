/*
 * Turns a tooltip object on or off each frame from how the user points at this element. A long
 * press, a hover held past the delay, keyboard or gamepad selection, or ForceShow each turn it on;
 * otherwise it is hidden. Hover comes from the mouse cursor when one exists, or else from a single
 * held touch. Long press events are registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using solnerex.core.events;
using solnerex.core.input.click;
using solnerex.core.input;

/// <summary>
/// Hacky simple tooltip source. Not to be part of production product, but rather a way to experience the basic layout of things via a live demo.
/// </summary>
public class HackyTooltipSource : MonoBehaviour
{
	private static float DEFAULT_MOUSE_DELAY = 0.25f;

    [SerializeField] private GameObject tooltipRenderer;

    private UnityEngine.UI.Selectable selectable;

    [SerializeField]
    private float mouseDelayOverride = -1;
	
	private float mouseDelay
	{
		// A negative override, the default of -1, falls back to 0.25 seconds; an override of 0 or
		// more is used as is.
		get { return mouseDelayOverride >= 0f ? mouseDelayOverride : DEFAULT_MOUSE_DELAY; }
	}

    private InputManager input;
    /// <summary>
    /// NaN means the pointer is not over the element; otherwise it holds the unscaled time the
    /// hover began.
    /// </summary>
    private float mouseStart = float.NaN;
    private bool longPressed = false;
    private bool show;

    public bool ForceShow = false;	

    private void Awake()
    {
        show = false;
        updateTooltip();
    }

    // Use this for initialization
    private void Start()
    {
        input = InputManager.Find();
        transform.AddListener<LongPressStartedEvent>(startLongPress);
        transform.AddListener<LongPressEndedEvent>(endLongPress);

        this.selectable = GetComponent<UnityEngine.UI.Selectable>();
    }

    private void OnDestroy()
    {
        transform.RemoveListener<LongPressStartedEvent>(startLongPress);
        transform.RemoveListener<LongPressEndedEvent>(endLongPress);
    }

    private void startLongPress()
    {
        longPressed = true;
    }

    private void endLongPress()
    {
        longPressed = false;
    }

    private void Update()
    {
        bool mouseOver = false;
        if (input.Cursor.HasValue)
        {
            mouseOver = input.IsMouseOver(transform);
        }
        else if (!input.Cursor.HasValue && input.Presses.Count == 1)
        {
            Press p = input.Presses[0];
            // A touch counts as hover only while exactly one press is held down and its current
            // hit contains this transform.
            mouseOver = !p.Up.HasValue && p.Current.Hit != null && p.Current.Contains(transform);
        }

        if (mouseOver)
        {
            if (float.IsNaN(mouseStart))
            {
                mouseStart = Time.unscaledTime;
            }
        }
        else
        {
            mouseStart = float.NaN;
        }

        show = false;

        if (longPressed)
        {
            show = true;
        }
        else if (!float.IsNaN(mouseStart) && Time.unscaledTime > mouseStart + mouseDelay)
        {
            show = true;
        }

        // selected by keyboard/gamepad
        if (this.selectable && this.selectable.gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject)
        {
            show = true;
        }

        if (ForceShow)
        {
            show = true;
        }

        updateTooltip();
    }

    private void OnDisable()
    {
        longPressed = false;
        mouseStart = float.NaN;

        if (tooltipRenderer != null)
        {
            updateTooltip();
        }
    }

    private void OnEnable()
    {
        longPressed = false;
        mouseStart = float.NaN;
        updateTooltip();
    }

    private void updateTooltip()
    {
        // When called from OnDisable, enabled is already false, so the renderer is hidden there.
        tooltipRenderer.SetActive(enabled && gameObject.activeInHierarchy && show);
    }
}
