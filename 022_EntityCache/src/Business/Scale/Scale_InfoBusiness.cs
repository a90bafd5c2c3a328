/*
 * Property holder for a scale's settings: connection details (IP, port, connection type, timer
 * interval), model and serial, shop text, and a set of bool Accounting flags. It carries both a
 * Guid and a ScaleGuid, and a Deleted flag separate from Status. ContextGuid is set by the
 * constructor.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;

namespace EntityCache.Business.Scale
{
	public class Scale_InfoBusiness : IScale_Info, PacketParser.Entities.Interfaces.IHasContext
	{
		public Scale_InfoBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#region
		public Guid ScaleGuid { get; set; }
		public int PortNumber { get; set; }
		public int TimerInterval { get; set; }
		public string Name { get; set; }
		public bool Deleted { get; set; }
		public bool SellJamandeh { get; set; }
		public string IP { get; set; }
		public string EndMessage { get; set; }
		public string ShopName { get; set; }
		public bool AccountingMemory { get; set; }
		public bool AccountingDivision { get; set; }
		public bool AccountingIP { get; set; }
		public bool MNGLock { get; set; }
		/// <summary>
		/// FactorNumber is a short here but an int in Scale_DateSH_HBusiness, so values copied
		/// between them must fit in a short.
		/// </summary>
		public short FactorNumber { get; set; }
		public short ConnectionType { get; set; }
		public string Model { get; set; }
		public string Serial { get; set; }
		public Guid Guid { get; set; }
		public string Description { get; set; }
		public bool AccountingDate { get; set; }
		public bool AccountingID { get; set; }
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
