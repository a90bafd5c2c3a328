/*
 * Holds one row of delay data for an obligation: amount, due and start dates, delay day count,
 * tafsil and moein identifiers, price, penalty and relief amounts, and a check flag. The two
 * string date properties have no storage of their own and are converted from their DateTime
 * counterparts by Calendar.MiladiToCalture.
 */
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Business.Accounting.Aghsat
{
    public class AghsatMDelayModel : IHasIsChecked, IHasJustGuid
    {
        public Guid Guid { get; set; }
        public decimal VajhEltezam { get; set; }
        public DateTime DateSarresidM { get; set; }
        /// <summary>
        /// Computed on every read, so it always follows the current DateSarresidM.
        /// </summary>
        public string DateSarresidSh => Calendar.MiladiToCalture(this.DateSarresidM);
        public DateTime EltezamStartDateM { get; set; }
        public string EltezamStartDateSh => Calendar.MiladiToCalture(this.EltezamStartDateM);
        public int DelayDayCount { get; set; }
        public Guid TafsilGuid { get; set; }
        public long TafsilCode { get; set; }
        public string TafsilName { get; set; }
        public Guid MoeinGuid { get; set; }
        public int Id2 { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public int? SanadNo { get; set; }
        /// <summary>
        /// Has no setter and no per-instance storage, so every instance returns whatever
        /// ImageResourceManager.Attached returns.
        /// </summary>
        public byte[] SanadImage { get => ImageResourceManager.Attached; }
        public DateTime? VajhEltezamModified { get; set; }
        public decimal PenaltyPrice { get; set; }
        public bool IsChecked { get; set; }
        public decimal PenaltyRelief { get; set; }
    }
}
