/*
 * Keeps one Price and Date per (PrdGuid, TafsilGuid) pair. The pair is made unique twice, by
 * constraint pk1 and by index pk, both ordered PrdGuid then TafsilGuid, so inserting a second row
 * for the same pair fails. The class has no primary key attribute.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
    public class LastPrice : ILastPrice, IHasModified, IDeliverableEntity
    {

		[Unique( Name = "pk1",Order = 1)]
		[Indexed(Name = "pk", Order = 1,  Unique = true)]
        public Guid PrdGuid { get; set; }
		[Unique(Name = "pk1", Order = 2)]
		[Indexed(Name = "pk", Order = 2, Unique = true)]
        public Guid TafsilGuid { get; set; }
        public DateTime Date { get; set; }
		/// <summary>
		/// Not stored, so rows loaded from the table have default(DateTime) here.
		/// </summary>
		[Ignore]
        public DateTime Modified { get; set; }
        public decimal Price { get; set; }
        public bool Invalidated { get; set; }

		#region IHasDelivery
		public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }


        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

		#endregion
    }
}
