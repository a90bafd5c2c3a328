/*
 * Holds one row of a report as plain settable values, including dates, amounts, quantities,
 * account references and display text, plus a selection flag. The only computed member is the
 * culture-formatted form of DateMoaser.
 */
using PacketParser;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business
{
    public class GradeshReportBusiness : IHasIsChecked, IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNO { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public decimal Sood { get; set; }
        public int Id2 { get; set; }
        public decimal QT { get; set; }
        public decimal QT2 { get; set; }
        public string SanadDesc { get; set; }
        public string DescForDisplay { get; set; }
        public DateTime DateMoaser { get; set; }
        /// <summary>
        /// Has no setter and no backing field, so it is recomputed with Calendar.MiladiToCalture
        /// from DateMoaser on every read. Assigning DateMoaser is the only way to change it.
        /// </summary>
        public string DateMoaserSh { get { return Calendar.MiladiToCalture(DateMoaser); } }
        public string RemForDisplay { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UGuid { get; set; }
        public string Tashkhis { get; set; }
        public string TafsilItemName { get; set; }
        public long TafsilItemCode { get; set; }
        public string vahedForDisplay { get; set; }
        /// <summary>
        /// Satisfies IHasIsChecked, so callers that work through that interface can mark this row
        /// as selected.
        /// </summary>
        public bool IsChecked { get; set; }


    }
}
