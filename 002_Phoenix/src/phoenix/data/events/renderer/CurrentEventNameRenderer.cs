/*
 * Uses the base name rendering for the current round unless that round is Lost. In that case the
 * text becomes L.LT of the next-opponent title key.
 */
using phoenix.enums;
namespace phoenix.data.events.renderer
{
    public class CurrentEventNameRenderer : NameRenderer
    {
        protected override void dirtyUpdate()
        {
            RoundData currentRound = model.Composition.GetOne<RoundData>();
            if(currentRound.RoundState != OpponentStatus.Lost)
            {
                base.dirtyUpdate();
            }
            else
            {
                this.UGUIText.text = L.LT("events.nextopponent.title");
            }
        }
    }
}
