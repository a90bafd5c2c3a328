/*
 * Holds one report row for the ISarNakh interface as settable properties, plus two read-only
 * values computed on each read: CreationDateSh formats CreationDate through
 * Calendar.MiladiToShamsi, and LinkImage picks an image from ImageResourceManager.
 */
using EntityCache.Utilities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global.Tasks;
using System;
using Calendar = PacketParser.Calendar;

namespace EntityCache.Business.Global.Tasks.SarNakh
{
    public class SarNakhReportBusiness : ISarNakh
    {
        #region Property

        public Guid Guid { get; set; }
        public DateTime CreationDate { get; set; }
        /// <summary>
        /// There is no setter, so assign CreationDate instead.
        /// </summary>
        public string CreationDateSh => Calendar.MiladiToShamsi(CreationDate);
        public string Company { get; set; }
        public string FullName { get; set; }
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; } // فرستنده
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public short StatusId { get; set; }
        public string StatusName { get; set; }

        public Guid? IntroductionGuid { get; set; }
        public string IntroName { get; set; } // ارجاع به

        public bool IsChangedToCustomer { get; set; }

        /// <summary>
        /// Returns ImageResourceManager.Link when IsChangedToCustomer is true and UnLink otherwise;
        /// nothing is cached, so flipping the flag changes the next read.
        /// </summary>
        public byte[] LinkImage => IsChangedToCustomer ? ImageResourceManager.Link : ImageResourceManager.UnLink;

        #endregion Property
    }
}
