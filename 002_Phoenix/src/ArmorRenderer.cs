/// <summary>
/// Shows the model's armor as text, leaving it blank when armor is missing or equals zero.
/// </summary>
public class ArmorRenderer : TextRenderer<phoenix.data.Cards.CardStatsData> {

    protected override void awake() {
        base.awake();
        setText(string.Empty);
    }

    override protected void dirtyUpdate() {
        bool doSetText = model.Armor != null && model.Armor.Value != 0;
        setText(doSetText ? model.Armor.ToString() : string.Empty);
    }
}
