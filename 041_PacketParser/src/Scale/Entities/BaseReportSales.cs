/*
 * Holds one sale read from a scale: the totals the scale reported, the accounting-side figures,
 * identifiers, read status and the line items in List. AghlamSumCalced recomputes a total from
 * List's items, and DateSh and Time both read through DateM's range guard.
 */
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces.Reports;
using System;
using System.Collections.Generic;

namespace PacketParser.Scale.Entities
{
    public class BaseReportSales : IReportSales
    {
        public short AccFactorNo { get; set; }

        public decimal AccountingDiscount { get; set; }

        public decimal AccountingSum { get; set; }

        public decimal AccountingTax { get; set; }

        public decimal AccountingTotalSum { get; set; }

        public int AccRegisterId { get; set; }

        public Guid AccRegisterGuid { get; set; }

        public DateTime AccRegisterTime { get; set; }

        /// <summary>
        /// Adds TotalPriceOnScale of each non-null item and skips null entries; a null or empty
        /// List gives 0. Example: items of 1200, null and 800 give 2000.
        /// </summary>
        public decimal AghlamSumCalced
        {
            get
            {
                decimal z = 0;
                if (List == null || List.Count == 0) { z = 0; return z; }
                foreach (IReportSaleDet item in List)
                {
                    if (item != null)
                        z += item.TotalPriceOnScale;
                }
                return z;
            }
        }

        public int BSellId { get; set; }

        public int ClerkNo { get; set; }

        public short Count { get; set; }

        public string CustFullName { get; set; }

        /// <summary>
        /// Starts at the construction time, so an instance whose DateM is never set reads as the
        /// moment it was created.
        /// </summary>
        private DateTime _dateM = DateTime.Now;

        public DateTime DateM
        {
            get
            {
                // A year outside 2015 to 2100 is replaced by the current time and stored, so a
                // default DateTime set here reads as now, and later reads return that same stored
                // time rather than a fresh one.
                if (_dateM.Year > 2100 || _dateM.Year < 2015)
                    _dateM = DateTime.Now;
                return _dateM;
            }
            set { _dateM = value; }
        }

        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public decimal DiscountOnScale { get; set; }

        public int FactorNo { get; set; }

        public int Id { get; set; }

        public List<IReportSaleDet> List { get; set; }

        public int MemId { get; set; }

        public string PortIp { get; set; }

        /// <summary>
        /// Unlike DateM, no range check applies here, so ReadDateSh converts whatever was set.
        /// </summary>
        public DateTime ReadDateM { get; set; }

        public string ReadDateSh => Calendar.MiladiToShamsi(ReadDateM);

        public ReadStatus ReadSt { get; set; }

        public int ScaleId { get; set; }

        public string ScaleName { get; set; }

        public string ScaleNo { get; set; }

        public int SellId { get; set; }

        public decimal SumOnScale { get; set; }

        public decimal TaxOnScale { get; set; }

        public string Time => DateM.ToShortTimeString();

        public string TotalBarcode { get; set; }

        public decimal TotalSumOnScale { get; set; }
    }
}
