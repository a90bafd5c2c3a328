/*
 * Property holder for a scale command record: the scale it targets, Gregorian and DateSH date
 * forms, command text and sender, plus context, modified time and status. The constructor sets
 * only ContextGuid, which stays publicly settable afterwards.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;

namespace EntityCache.Business.Scale
{
	public class Scale_CommandBusiness : IScale_Command, PacketParser.Entities.Interfaces.IHasContext
	{
		public Scale_CommandBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#region
		public Guid Guid { get; set; }
		public Guid ScaleGuid { get; set; }
		public DateTime DateM { get; set; }
		public string DateSH { get; set; }
		public string Command { get; set; }
		public string Sender { get; set; }
		#endregion
		#region IHasContext
		public string ContextGuid { get; set; }
		#endregion
		#region IHasModified
		public DateTime Modified { get; set; }
		#endregion
		#region IHasStatus
		public bool Status { get; set; }
		#endregion
	}
}
