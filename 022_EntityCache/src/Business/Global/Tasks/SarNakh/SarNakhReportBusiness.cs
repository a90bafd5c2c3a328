/*
 * Carries one report row exposed through ISarNakh: plain settable fields filled by the caller,
 * plus two computed getters. CreationDateSh turns CreationDate into a string via
 * Calendar.MiladiToCalture each time it is read, and LinkImage returns one of two
 * ImageResourceManager byte arrays depending on IsChangedToCustomer.
 */
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;
using System;

namespace EntityCache.Business.Global.Tasks.SarNakh
{
    public class SarNakhReportBusiness : ISarNakh
    {

        public Guid Guid { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreationDateSh { get { return Calendar.MiladiToCalture(CreationDate); } }
        public string Company { get; set; }
        public string FullName{ get; set; }
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public short StatusId { get; set; }
        public string StatusName { get; set; }
        /// <summary>
        /// Nullable, unlike CashierGuid, so callers must handle a missing value before using it.
        /// </summary>
        public Guid? IntroductionGuid { get; set; }
        public string IntroName { get; set; }
        public bool IsChangedToCustomer { get; set; }
        public byte[] LinkImage
        {
            get
            {
                // The choice is made on every read with no caching, so changing
                // IsChangedToCustomer takes effect on the next access.
                if (IsChangedToCustomer)
                    return ImageResourceManager.Link;
                else
                    return ImageResourceManager.UnLink;
            }
        }
    }
}
