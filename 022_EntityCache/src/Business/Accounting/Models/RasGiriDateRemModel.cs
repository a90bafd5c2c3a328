/*
 * Carries a DateTime and a decimal Remain tagged with its context; DateSh holds no state of its
 * own and is derived from DateM on each access.
 */
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting.Models
{

	using System;
	using global::PacketParser;

	public class RasGiriDateRemModel : IHasContext
	{
		public DateTime DateM { get; set; }
		public decimal Remain { get; set; }

		public string DateSh => Calendar.MiladiToCalture(DateM);
		public string ContextGuid { get; set; }

		public RasGiriDateRemModel(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
	}
}
