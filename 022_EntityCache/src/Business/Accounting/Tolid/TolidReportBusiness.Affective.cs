/*
 * Flat data holder for one production report row implementing ITolid. It carries identifiers, a
 * Gregorian date with its Shamsi text, the voucher number and state, totals for Mavad, Mahsol and
 * Hazine, and the Moein and Tafsil Guids for Mavad and Mahsol.
 */
using System;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidReportBusiness : ITolid
    {
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }

        /// <summary>
        /// Computed from DateM on every read, so it always matches the current date value.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(this.DateM);

        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        /// <summary>
        /// Derived from SanadSt on each read; it has no storage of its own.
        /// </summary>
        public string SanadStName => SanadSt.GetDisplay();
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }
        // Stored flags of the production sheet: whether it makes a voucher and moves the stock
        // ledger, its status, and the system that saved it.
        public bool SanadAffective { get; set; }
        public bool KardexAffective { get; set; }
        public short StatusId { get; set; }
        public EnSystem System { get; set; }
        public decimal SumMavad { get; set; }
        public decimal SumMahsol { get; set; }
        public decimal SumHazine { get; set; }
        public Guid MavadMoeinGuid { get; set; }
        public Guid? MavadTafsilGuid { get; set; }
        public Guid MahsolMoeinGuid { get; set; }
        public Guid? MahsolTafsilGuid { get; set; }

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
    }
}
