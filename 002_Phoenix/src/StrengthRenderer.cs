/*
 * Renders a card's strength as text and blanks it when HideIfZero is set and the value is missing
 * or zero. When the value rises or falls it fires an AddStrength or SubStrength animator trigger,
 * and it tints the text for buffed or debuffed strength. The last seen strength is kept so the
 * animations play only when the value changes.
 */
using UnityEngine;

public class StrengthRenderer : TextRenderer<phoenix.data.Cards.CardStatsData>
{
    [SerializeField] private Color normalColor = Color.white;
    [SerializeField] private Color modUpColor = Color.green;
    [SerializeField] private Color modDownColor = new Color(0.5f, 0, 0.5f);
    /// <summary>
    /// Custom numeric format in which positive and negative values print without a sign and zero
    /// prints 0; for example, 4 gives "4" and -2 gives "2".
    /// </summary>
    [SerializeField] private string toStringFormat = "#;#;0";

    private Animator animator;
    public bool HideIfZero;
    private int cachedStrength;

    protected override void awake()
    {
        base.awake();
        setText(string.Empty);
        animator = GetComponentInParent<Animator>();
    }

    protected override void modelChanged()
    {
        base.modelChanged();
        // Reset on every model change so that switching to another card plays no strength
        // animation.
        this.cachedStrength = model.Strength ?? 0;
    }

    protected override void dirtyUpdate()
    {
        int? strength = model.Strength;
        string strengthText = strength.HasValue ? strength.Value.ToString(this.toStringFormat) : string.Empty;

        //Flags to suppress the value of this StrengthRenderer if needed
        if ((!strength.HasValue || strength.Value == 0) && this.HideIfZero)
        {
            strength = null;
        }

        setText(strength.HasValue ? strengthText : string.Empty);

        int newStrength = model.Strength ?? 0;

        if (animator != null && this.cachedStrength != newStrength)
        {
            if (this.cachedStrength < newStrength)
            {
                animator.SetTrigger("AddStrength");
            }
            else //cachedStrength > newStrength
            {
                animator.SetTrigger("SubStrength");
            }
            this.cachedStrength = newStrength;
        }
        colorText();
    }

    private void colorText() {
        // Color text when strength is modified up or down.
        if (model.Composition.Has<solnerex.core.match.EntityComponent>()) {
            if (model.StrengthModifiedState == solnerex.core.attributes.AttributeColorer.State.Buffed) {
                this.setColor(this.modUpColor);
            } else if (model.StrengthModifiedState == solnerex.core.attributes.AttributeColorer.State.Debuffed) {
                this.setColor(this.modDownColor);
            } else {
                this.setColor(this.normalColor);
            }
        }
    }
}
