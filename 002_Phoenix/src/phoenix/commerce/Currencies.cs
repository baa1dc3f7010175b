/*
 * Holds five string constants naming currencies, so code can use shared names instead of repeated
 * literals.
 */
namespace phoenix.commerce
{
	public class Currencies
	{
		public const string PhoenixBux = "PhoenixBux";
		public const string PhoenixStones = "PhoenixStones";
		public const string RealCurrency = "RealCurrency";
		public const string PhoenixForgeTicket = "PhoenixForgeTicket";
		public const string PhoenixDraftTicket = "PhoenixDraftTicket";
	}
}
