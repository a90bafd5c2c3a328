/*
 * Property holder for a history row of a scale memory slot. It stores the scale and product names,
 * code and barcode as text rather than a product guid, so the row keeps those values as they were
 * written.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;

namespace EntityCache.Business.Scale
{
	public class Scale_MemoryHistoryBusiness : IScale_MemoryHistory, PacketParser.Entities.Interfaces.IHasContext
	{
		public Scale_MemoryHistoryBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#region
		public Guid Guid { get; set; }
		public Guid ScaleGuid { get; set; }
		public DateTime Date { get; set; }
		public string ScaleName { get; set; }
		public string ProductCode { get; set; }
		public string BarCode { get; set; }
		public string ProductName { get; set; }
		public int MemoryNumber { get; set; }
		public bool Vazni { get; set; }
		public decimal UnitPrice { get; set; }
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
