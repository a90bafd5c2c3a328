/*
 * Property holder for a scale log entry: a Gregorian date and description, plus context, modified
 * time and status.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;

namespace EntityCache.Business.Scale
{
	public class Scale_LogBusiness : IScale_Log, PacketParser.Entities.Interfaces.IHasContext
	{
		public Scale_LogBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#region
		public Guid Guid { get; set; }
		public DateTime DateM { get; set; }
		public string Description { get; set; }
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
