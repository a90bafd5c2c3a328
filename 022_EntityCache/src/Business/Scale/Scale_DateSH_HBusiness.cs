/*
 * Property holder tying a scale to a factor number and update date, with context, modified and
 * status fields. ContextGuid comes from the constructor. No value is validated.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;

namespace EntityCache.Business.Scale
{
	public class Scale_DateSH_HBusiness : IScale_DateSH_H, PacketParser.Entities.Interfaces.IHasContext
	{
		public Scale_DateSH_HBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#region
		public Guid Guid { get; set; }
		public Guid ScaleGuid { get; set; }
		public int FactorNumber { get; set; }
		public DateTime UpdateDate { get; set; }
		/// <summary>
		/// Despite its name, this holds an int, not a Guid.
		/// </summary>
		public int BatchGuid { get; set; }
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
