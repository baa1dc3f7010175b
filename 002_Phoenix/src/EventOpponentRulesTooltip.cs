/*
 * Copies the subscribed avatar model's game text into this object's string tooltip each time that
 * model changes.
 */
using phoenix.match.data.player;

public class EventOpponentRulesTooltip : Subscriber<AvatarData>
{
    private HackyStringTooltip tooltip;

    protected override void start()
    {
        tooltip = GetComponent<HackyStringTooltip>();
    }

    protected override void modelChanged()
    {
        tooltip.Data = model.AvatarGameText;
    }
}
