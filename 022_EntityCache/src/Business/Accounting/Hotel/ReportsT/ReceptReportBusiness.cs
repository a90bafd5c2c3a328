/*
 * Report row with the date, number, customer, presenter, people count, total price, discount and
 * user name of one recept entry, plus a text date that is derived from DateM.
 */
using PacketParser;
using System;

namespace EntityCache.Business.Accounting.Hotel.ReportsT
{
    public class ReceptReportBusiness
    {
        #region Props

        public Guid Guid { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// This has no setter and is recomputed through Calendar.MiladiToShamsi on every read, so
        /// changing DateM also changes it.
        /// </summary>
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }

        public int Number { get; set; }


        #region CustomerTafsil
        public Guid TafsilGuid { get; set; }

        public string CustomerName { get; set; }
        #endregion

        public string Description { get; set; }

        #region ProsenterTafsil
        public string ProsenterName { get; set; }

        #endregion

        public int PeopleCount { get; set; }

        public decimal TotalPrice { get; set; }

        public string UserName { get; set; }

        #endregion
        public decimal Discount { get; set; }
    }
}
