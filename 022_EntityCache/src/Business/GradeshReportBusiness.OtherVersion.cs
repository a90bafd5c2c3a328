/*
 * A plain data holder for report rows with date, amount, quantity, description and account-link
 * fields, where the only computed member is DateMoaserSh, which converts DateMoaser through
 * PacketParser.Calendar.MiladiToCalture on every read.
 */
using System;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    public class GradeshReportBusiness
    {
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
        /// There is no setter and no stored value, so this always reflects the current DateMoaser
        /// and cannot fall out of step with it.
        /// </summary>
        public string DateMoaserSh
        {
            get { return PacketParser.Calendar.MiladiToCalture(DateMoaser); }
        }

        public string RemForDisplay { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }

        public Guid UGuid { get; set; }
        public string Tashkhis { get; set; }
        public string TafsilItemName { get; set; }
        public long TafsilItemCode { get; set; }
        public string vahedForDisplay { get; set; }
        public bool IsChecked { get; set; }
    }
}
