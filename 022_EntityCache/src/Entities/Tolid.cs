/*
 * A SQLite row keyed by Guid that holds Id2, DateM, SanadNo and SanadSt, a cashier Guid, three
 * decimal totals (SumMavad, SumMahsol and SumHazine), and Moein and Tafsil references for Mavad
 * and for Mahsol.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using SQLite;
using System;

namespace EntityCache.Entities
{
    public class Tolid : ITolid, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        #region Implementation of ITolid

        [PrimaryKey]
        public Guid Guid { get; set; }
        public int Id2 { get; set; }

        public DateTime DateM { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }//برای سازگاری با محاسبات مالی
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nothing in this class computes the three sums or checks them against each other. Each
        /// one holds whatever value is assigned.
        /// </summary>
        public decimal SumMavad { get; set; }
        public decimal SumMahsol { get; set; }
        public decimal SumHazine { get; set; }
        public Guid MavadMoeinGuid { get; set; }
        /// <summary>
        /// The Tafsil references are nullable and the Moein ones are not. A row may lack a Tafsil,
        /// but it always has a Moein Guid, which may be Guid.Empty.
        /// </summary>
        public Guid? MavadTafsilGuid { get; set; }
        public Guid MahsolMoeinGuid { get; set; }
        public Guid? MahsolTafsilGuid { get; set; }
        public DateTime Modified { get; set; }

        #endregion

    }
}
