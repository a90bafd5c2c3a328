/*
 * Stores one check row keyed by Guid, with bank, amount, dates, sanad links and the delivery
 * fields. It maps its ENUMCheck state onto the bool IHasStatus flag.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class ViewCheckM : IViewCheckM
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public string BankName { get; set; }
        public decimal Price { get; set; }
        public ENUMCheck Status { get; set; }
        /// <summary>
        /// Ignore keeps this out of the table. Interface callers get true only when Status is
        /// ENUMCheck.bargashti, and false for every other value.
        /// </summary>
        [Ignore]
        bool IHasStatus.Status { get { return Status == ENUMCheck.bargashti; } }
        public DateTime DateSanadM { get; set; }
        public DateTime DateCheckM { get; set; }
        public DateTime DateBargashtORVosolM { get; set; }
        /// <summary>
        /// DateToPlace is text while the other dates are DateTime values. SQLite orders and
        /// compares it as a string, not as a date.
        /// </summary>
        public string DateToPlace { get; set; }
        public string Place { get; set; }
        public string Description { get; set; }
        public string Number { get; set; }
        public int IDSanad { get; set; }
        public Guid GuidSanad { get; set; }
        public Guid PardakhtGuid { get; set; }
        public bool Personal { get; set; }
        public string HesabNum { get; set; }
        public bool Aval2re { get; set; }
        public long PoshtNomreh { get; set; }
        public Guid VisitorGuid { get; set; }
        public Guid PardazandeTafsilGuid { get; set; }
        public DateTime Modified { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
    }
}
