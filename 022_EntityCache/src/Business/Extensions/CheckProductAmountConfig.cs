/*
 * Holds the inputs of a product amount check: a context set once in the constructor, plus a date,
 * document kind, flags, system and business object that callers fill in.
 */
using PacketParser.Entities;

namespace EntityCache.Business.Extensions
{
	public class CheckProductAmountConfig
	{
		public CheckProductAmountConfig(string contextGuid)
		{
			ContextGuid = contextGuid;
		}

		public string ContextGuid { get; private set; }
		public System.DateTime Date { get; set; }
		public Document FactorType { get; set; }
		public bool IsTempOrder { get; set; }
		public bool IsDeleteAction { get; set; }
		public EnSystem System { get; set; }
		public Accounting.Tolid.TolidBusiness Tolid { get; set; }
	}
}
