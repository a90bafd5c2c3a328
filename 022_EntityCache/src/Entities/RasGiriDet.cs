/*
 * Detail row keyed by Guid and tied to its parent through MasterGuid. Status is ignored, so it is
 * not stored and reads false after loading.
 */
using System;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
    public class RasGiriDet : IRasGiriDet, IHasMasterGuid
    {
		[PrimaryKey]
		public System.Guid Guid { get; set; }

		public DateTime DateM { get; set; }
		public decimal Price { get; set; }
		public decimal Enheraf { get; set; }
		public string Description { get; set; }
		public DateTime Modified { get; set; }
		public Guid MasterGuid { get; set; }
		[Ignore]
		public bool Status { get; set; }
    }
}
