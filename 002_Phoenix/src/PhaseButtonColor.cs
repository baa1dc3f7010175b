/*
 * Drives a phase button's look from a ButtonColor. SetColor swaps the button texture, toggles the
 * green border, briefly spawns a green or yellow effect when the color changes to a non-grey one,
 * and refreshes the controller hint. Glows are set separately through ShowGlow and ClearGlow. The
 * model is the input module type on the current EventSystem, and the hint shows only with gamepad
 * input while the color is not grey.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using solnerex.core.input.compositeModule;

public class PhaseButtonColor : VersionedView<CurrentInputModuleType>
{
    [SerializeField]
    private Texture     Grey;
    [SerializeField]
    private Texture     Green;
    [SerializeField]
    private Texture     Yellow;
    [SerializeField]
    private GameObject  GreenBorder;
    [SerializeField]
    private GameObject  GreenGlow;
    [SerializeField]
    private GameObject  GreenEffect;
    [SerializeField]
    private GameObject  YellowGlow;
    [SerializeField]
    private GameObject  YellowEffect;
    [SerializeField]
    private GameObject  button; 
    [SerializeField]
    private GameObject  controllerHint;

    public ButtonColor CurrentColor { get { return currentColor; } }

    private Renderer buttonRenderer;
    /// <summary>
    /// Starts as Grey, so a first SetColor to Green or Yellow plays the effect.
    /// </summary>
    private ButtonColor currentColor = ButtonColor.Grey;

    /// <summary>
    /// Any value not listed returns null, leaving the material without a main texture.
    /// </summary>
    private Texture GetButtonTexture(ButtonColor buttonColor)
    {
        switch (buttonColor)
        {
        case ButtonColor.Green:
            return Green;
        case ButtonColor.Yellow:
            return Yellow;
        case ButtonColor.Grey:
            return Grey;
        }
        return null;
    }

    protected void Awake()
    {
        // SetColor uses this renderer, so it has to be called after Awake.
        buttonRenderer = button.GetComponent<Renderer>();
    }

    protected override void Start()
    {
        base.Start();
        Model = EventSystem.current.GetComponentOrThrow<CurrentInputModuleType>();
    }

    /// <summary>
    /// Re-evaluates the controller hint against the current model.
    /// </summary>
    protected override void dirtyUpdate()
    {
        setControllerHintActivation();
    }

    public void SetColor(ButtonColor  color)
    {
        if (GreenBorder != null)
        {
            bool isActive = color == ButtonColor.Green;
            if (GreenBorder.activeSelf != isActive)
                GreenBorder.SetActive(isActive);
        }
        buttonRenderer.material.mainTexture = GetButtonTexture(color); 
        
        // The check runs before currentColor is updated, so Green to Green plays nothing while
        // Grey to Yellow plays the yellow effect.
        if (color != ButtonColor.Grey && color != currentColor)
        {
            StartCoroutine(showButtonEffect(color));
        }
        currentColor = color;
        setControllerHintActivation();
    }

    private System.Collections.IEnumerator showButtonEffect(ButtonColor color)
    {
        GameObject prefab = (color == ButtonColor.Green) ? GreenEffect : YellowEffect;
        GameObject newEffect = GameObject.Instantiate(prefab);
        GameObjectUtil.ParentToAndZero(newEffect, this.transform);
        // WaitForSeconds uses scaled time, so a zero time scale keeps the effect alive.
        yield return new WaitForSeconds(1F);
        Destroy(newEffect);
    }

    public void ShowGlow(ButtonColor color)
    {
        if (color == ButtonColor.Green)
        {
            setGlow(true, false);
        }
        else if (color == ButtonColor.Yellow)
        {
            setGlow(false, true);
        }
        else
        {
            ClearGlow();
        }
    }

    public void ClearGlow()
    {
        setGlow(false, false);
    }

    private void setGlow(bool green, bool yellow)
    {
        if (GreenGlow != null)
        {
            GreenGlow.SetActive(green);
        }
        if (YellowGlow != null)
        {
            YellowGlow.SetActive(yellow);
        }
    }

    private void setControllerHintActivation()
    {
        // Skipped until Start has assigned the model.
        if (controllerHint != null && Model != null)
        {
            bool shouldShow = Model.CurrentType == InputModuleType.Gamepad && currentColor != ButtonColor.Grey;
            if (controllerHint.activeSelf != shouldShow)
                controllerHint.SetActive(shouldShow);
        }
    }
}
