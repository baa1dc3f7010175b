/*
 * JSON effect message carrying a warcry's integer amount.
 */
namespace phoenix.match.messages.effects
{
    [solnerex.core.data.JSON.SolnerexJsonEffectAttribute]
	public class WarcryEffect : EffectMessage
    {
        [JsonFx.Json.JsonName("amount")]
		public int Amount;
	}
}
