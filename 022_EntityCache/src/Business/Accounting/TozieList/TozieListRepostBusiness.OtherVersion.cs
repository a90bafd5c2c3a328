/*
 * Flat report row for one TozieList master: header fields as on the master, plus the cashier's
 * name and, for each of sells, back sells and receptions, a count and a decimal sum. ContextGuid
 * has a private setter, so only the constructor sets it. DateSh and Time are computed from DateM
 * on each read, and Time uses the current culture's short time format.
 */
using System;
using PacketParser;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting.TozieList
{
    public class TozieListRepostBusiness : IHasContext
    {
        /// <summary>
        /// شماره سند بودن تراکنش
        /// </summary>
        public Guid Guid { get; set; }

        public int Number { get; set; }
        /// <summary>
        /// تاریخ سند
        /// </summary>
        public DateTime DateM { get; set; }
        /// <summary>
        /// تاریخ سند
        /// </summary>
        public string DateSh { get { return Calendar.MiladiToShamsi(DateM); } }
        /// <summary>
        /// زمان ثبت سند
        /// </summary>
        public string Time { get { return DateM.ToShortTimeString(); } }
        public string DriverName { get; set; }
        public string DriverMobile1 { get; set; }
        public string DriverMobile2 { get; set; }
        public string CarNumber { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// صندوق جاری به عنوان مدیر سند
        /// </summary>
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public string ContextGuid { get; private set; }

        /// <summary>
        /// Each count sits beside its sum; nothing in this class keeps the two consistent.
        /// </summary>
        public int SellCount { get; set; }
        public decimal SellSum { get; set; }

        public int BackSellCount { get; set; }
        public decimal BackSellSum { get; set; }

        public int ReceptionCount { get; set; }
        public decimal ReceptionSum { get; set; }

        public TozieListRepostBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
