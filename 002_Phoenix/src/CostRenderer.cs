/*
 * Renders a card's cost as text on whichever text component sits on the same object, tints it by
 * power-surge or buff state, and fires parent animator triggers when the cost changes.
 * modelChanged stores the current cost, and each dirtyUpdate compares the newly computed cost
 * against that stored value to choose "AddCost" or "SubCost". start has to run before any update,
 * because it finds the text components and the animator.
 */
using UnityEngine;
using phoenix.data.Cards;
using phoenix.cards.renderComponents;
using solnerex.core.attributes;




public sealed class CostRenderer : PowersurgeComponent {
    private Animator animator;
    private FreeTypePluginTextArea Cost;
    private UnityEngine.UI.Text CostText;
    /// <summary>
    /// Last cost seen, set on model change and after each detected change, so a trigger fires once
    /// per change.
    /// </summary>
    private int cachedCost;

    [SerializeField]
    private Color normalColor = Color.white;
    [SerializeField]
    private Color modUpColor = Color.red;
    [SerializeField]
    private Color modDownColor = Color.green;

    protected override void start() {
        base.start();
        this.Cost = GetComponent<FreeTypePluginTextArea>();
        CostText = GetComponent<UnityEngine.UI.Text>();
        setText(string.Empty);
        animator = GetComponentInParent<Animator>();
    }

    /// <summary>
    /// Either text component may be absent, so each is written only when present.
    /// </summary>
    private void setText(string text) {
        if (this.Cost != null) {
            this.Cost.Text = text;
        }

        if (CostText != null) {
            CostText.text = text;
        }
    }

    override protected void modelChanged() {
        base.modelChanged();
        cachedCost = costToRender();
    }

    /// <summary>
    /// A power surge swaps in the mana-surge cost for the base cost.
    /// </summary>
    private int costToRender() {
        return (hasPowerSurge()) ? model.ManaSurgeCost : model.Cost;
    }

    override protected void dirtyUpdate() {
        int currentCost = costToRender();
        string currentCostString;
        // Priority: "X" when the cost is hidden, then the dynamic cost string, otherwise the
        // number; the suffix is appended in every case.
        if (!doShowCost()) {
            currentCostString = "X";
        } else if (!string.IsNullOrEmpty(model.DynamicCost)) {
            currentCostString = model.DynamicCost;
        } else {
            currentCostString = currentCost.ToString();
        }
        currentCostString = currentCostString + Model.CostSuffix;

        setText(currentCostString);
        colorText();
        // Example: cached 2 and current 4 fires "AddCost" and stores 4, so another update at 4
        // fires nothing.
        if (cachedCost != currentCost) {
            if (cachedCost < currentCost) {
                animator.SetTrigger("AddCost");
            } else {
                animator.SetTrigger("SubCost");
            }
            cachedCost = currentCost;
        }
    }

    private void colorText() {
        // Only models with an EntityComponent are recolored; others keep their previous color. A
        // power surge overrides buff state and shows the debuff color.
        if (model.Composition.Has<solnerex.core.match.EntityComponent>()) {
            if (hasPowerSurge()) {
                setColor(modDownColor);
            } else {
                switch (model.GetAttributeColorerState()) {
                case AttributeColorer.State.Buffed:
                    setColor(modUpColor);
                    break;

                case AttributeColorer.State.Debuffed:
                    setColor(modDownColor);
                    break;

                default:
                    setColor(normalColor);
                    break;
                }
            }
        }
    }

    private void setColor(UnityEngine.Color color) {
        if (this.Cost != null) {
            this.Cost.InitialColor = color;
        }

        if (CostText != null) {
            CostText.color = color;
        }
    }
}
