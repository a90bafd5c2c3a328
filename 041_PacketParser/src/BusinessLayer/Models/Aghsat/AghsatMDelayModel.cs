/*
 * Holds one row with a due date, a start date, a delay day count, amounts and a check flag; both
 * string dates are recomputed through Calendar.MiladiToCalture on every read, so they follow later
 * changes to their DateTime values.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.BusinessLayer.Models.Aghsat
{
    public class AghsatMDelayModel : IHasIsChecked, IHasJustGuid
    {
        public Guid Guid { get; set; }
        public decimal VajhEltezam { get; set; }
        public DateTime DateSarresidM { get; set; }
        public string DateSarresidSh => Calendar.MiladiToCalture(DateSarresidM);

        public DateTime EltezamStartDateM { get; set; }
        public string EltezamStartDateSh => Calendar.MiladiToCalture(EltezamStartDateM);
        /// <summary>
        /// Stored on its own; nothing here derives it from the two dates.
        /// </summary>
        public int DelayDayCount { get; set; }

        public Guid TafsilGuid { get; set; }
        public long TafsilCode { get; set; }
        public string TafsilName { get; set; }

        public Guid MoeinGuid { get; set; }

        public int Id2 { get; set; }

        public string Description { get; set; }
        public decimal Price { get; set; }
        public int? SanadNo { get; set; }

        public DateTime? VajhEltezamModified { get; set; }
        public decimal PenaltyPrice { get; set; }

        /// <summary>
        /// Fulfils IHasIsChecked, as Guid fulfils IHasJustGuid.
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
