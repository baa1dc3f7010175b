/*
 * Renders a card's current health as text and colors it by buffed, debuffed or damaged state. It
 * also plays parent animator triggers when maximum health rises or falls. modelChanged seeds the
 * cached maximum, and each dirtyUpdate compares against it.
 */
using UnityEngine;
using solnerex.core.attributes;

public class HealthRenderer : TextRenderer<phoenix.data.Cards.CardStatsData> {

    private Animator animator;
    /// <summary>
    /// Taken from MaxHealth, falling back to Health, then 0.
    /// </summary>
    private int cachedMaxHealth;
    [SerializeField]
    private Color normalColor = Color.white;
    [SerializeField]
    private Color modUpColor = Color.green;
    [SerializeField]
    private Color modDownColor = new Color(0.5f, 0f, 0.5f);
    [SerializeField]
    private Color DamagedColor = Color.red;
    
    /// <summary>
    /// With a negative section given, negatives print without a sign: -3 shows "3", zero shows "0".
    /// </summary>
    [SerializeField]
    private string toStringFormat = "#;#;0";

    protected override void awake() {
        base.awake();
        setText(string.Empty);
        animator = GetComponentInParent<Animator>();
    }

    override protected void modelChanged() {
        base.modelChanged();
        cachedMaxHealth = model.MaxHealth ?? model.Health ?? 0;
    }

    override protected void dirtyUpdate() {
        string text = (model.Health != null) ? model.Health.Value.ToString(toStringFormat) : string.Empty;
        setText(text);
        colorText();
        int currentMaxHealth = model.MaxHealth ?? model.Health ?? 0;
        // With no parent animator, nothing fires and the cache is not updated. Example: cached 5
        // and current 7 fires "AddHealth" and stores 7.
        if (cachedMaxHealth != currentMaxHealth && animator != null) {
            if (cachedMaxHealth < currentMaxHealth) {
                animator.SetTrigger("AddHealth");
            } else {
                animator.SetTrigger("SubHealth");
            }
            cachedMaxHealth = currentMaxHealth;
        }
    }

    private void colorText() {
        // Models without an EntityComponent keep their previous color.
        if (model.Composition.Has<solnerex.core.match.EntityComponent>()) {
            switch (model.HealthModifiedState) {
            case AttributeColorer.State.Buffed:
                setColor(modUpColor);
                break;

            case AttributeColorer.State.Debuffed:
                setColor(modDownColor);
                break;

            case AttributeColorer.State.Damaged:
                setColor(DamagedColor);
                break;

            default:
                setColor(normalColor);
                break;
            }
        }
    }
}
