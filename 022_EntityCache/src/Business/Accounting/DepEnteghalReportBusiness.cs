/*
 * Holds one report row as settable properties, plus two read-only strings that are recomputed from
 * them on each read for display.
 */
using PacketParser;
using System;

namespace EntityCache.Business.Accounting
{
    public class DepEnteghalReportBusiness
    {
        public Guid Guid { get; set; }
        public DateTime Date { get; set; }
        public string DateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(Date);
            }
        }
        public int Number { get; set; }
        public string Description { get; set; }
        public string ReceiverName { get; set; }
        public string DriverName { get; set; }
        public double SumQuantity { get; set; }
        /// <summary>
        /// Takes the default ToString of SumQuantity and replaces PacketParser.Text.DecimalPoint
        /// with "/"; if that separator is ".", then 2.5 shows as "2/5".
        /// </summary>
        public string SumQuantityForDisplay { get => this.SumQuantity.ToString().Replace(PacketParser.Text.DecimalPoint, "/"); }
        
        public int SanadNo { get; set; }
        public decimal SumPrice { get; set; }
       
    }
}
