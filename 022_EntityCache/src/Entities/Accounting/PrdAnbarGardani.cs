/*
 * SQLite-net row keyed by Guid. It keeps dates, numbers and the SanadSt and SanadType values, plus
 * debit and credit account Guids for a Kasr side and an Ezafe side with their totals, ServerStatus
 * and delivery fields.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class PrdAnbarGardani : IPrdAnbarGardani
    {
        #region Base Region

        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public DateTime DateSabt { get; set; }
        public int Number { get; set; }
        public int SanadNo { get; set; }
        /// <summary>
        /// SanadSt and Type are enums, stored as integers by SQLite-net.
        /// </summary>
        public SanadSt SanadSt { get; set; }

        /// <summary>
        /// The Tafsil Guids are nullable and may be absent, while each Moein Guid is non-nullable
        /// and always holds some Guid value.
        /// </summary>
        public Guid? KasrDebitTafsilGuid { get; set; }
        public Guid KasrDebitMoeinGuid { get; set; }
        public Guid? KasrCreditTafsilGuid { get; set; }
        public Guid KasrCreditMoeinGuid { get; set; }
        public Guid? EzafeDebitTafsilGuid { get; set; }
        public Guid? EzafeCreditTafsilGuid { get; set; }
        public Guid EzafeDebitMoeinGuid { get; set; }

        public Guid EzafeCreditMoeinGuid { get; set; }

        /// <summary>
        /// KasrSum and EzafeSum are stored as set; this class does not add them up from detail
        /// rows.
        /// </summary>
        public decimal KasrSum { get; set; }
        public decimal EzafeSum { get; set; }

        public Guid UserGuid { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; } = true;
        public SanadType Type { get; set; }
        /// <summary>
        /// StatusId is a short column that is separate from the bool Status, which starts true.
        /// </summary>
        public short StatusId { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #endregion
    }
}
