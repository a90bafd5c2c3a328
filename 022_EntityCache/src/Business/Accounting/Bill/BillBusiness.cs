/*
 * Plain data holders for a bill's master record, its detail rows and a temporary bill entry, each
 * tied to a cache context by the string passed to its constructor. None of them contain logic, so
 * reading and saving happen elsewhere.
 */
using System;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Bill;
using Serilog;

namespace EntityCache.Business.Accounting.Bill
{
    public class BillDetailBusiness : IBillDetail, IHasJustGuid, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid Guid { get; set; }

        public Guid PlacementGuid { get; set; }

        public Guid OrderGuid { get; set; }

        public Guid MasterGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public string ContextGuid { get; set; }

        /// <summary>
        /// ContextGuid is the only value set here; every other property keeps its default
        /// (Guid.Empty, false, DateTime.MinValue) until assigned.
        /// </summary>
        public BillDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }

    public class BillMasterBusiness : IBillMaster, IHasJustGuid, IHasContext
    {
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }

        public Guid CashierGuid { get; set; }

        /// <summary>
        /// PardakhtGuid and ReceptionGuid are nullable, so a master can exist without either link,
        /// unlike CashierGuid, which always holds a value.
        /// </summary>
        public Guid? PardakhtGuid { get; set; }

        public Guid? ReceptionGuid { get; set; }

        public SanadSt SanadSt { get; set; }

        public int SanadNumber { get; set; }

        public DateTime Date { get; set; }

        public decimal Sum { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public BillMasterBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }

    /// <summary>
    /// Carries only a placement and order pair, with no Guid, Status or Modified of its own, and
    /// does not implement IHasJustGuid.
    /// </summary>
    public class TempBillBusiness : ITempBill, IHasContext
    {
        public string ContextGuid { get; set; }
        public Guid PlacementGuid { get; set; }

        public Guid OrderGuid { get; set; }

        public TempBillBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
