/*
 * Property holder linking a scale memory slot to a product, with the slot's name, price, date,
 * Taeed and Vazni flags, and stored totals. TotalQT and TotalPrice are plain stored values, not
 * computed from MemoryPrice here.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;

namespace EntityCache.Business.Scale
{
	public class Scale_MemoryBusiness : IScale_Memory, PacketParser.Entities.Interfaces.IHasContext
	{
		public Scale_MemoryBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#region
		public Guid ScaleGuid { get; set; }
		public int MyProperty { get; set; }
		public Guid ProductGuid { get; set; }
		/// <summary>
		/// MemoryNumber is a short here but an int in Scale_MemoryHistoryBusiness.
		/// </summary>
		public short MemoryNumber { get; set; }
		public string MemoryName { get; set; }
		public decimal MemoryPrice { get; set; }
		public DateTime Date { get; set; }
		public bool Taeed { get; set; }
		public bool Vazni { get; set; }
		public decimal TotalQT { get; set; }
		public decimal TotalPrice { get; set; }
		public Guid Guid { get; set; }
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
