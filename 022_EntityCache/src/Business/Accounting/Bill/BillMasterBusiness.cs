/*
 * Carries a bill header as an IBillMaster: cashier, optional payment and reception identifiers,
 * document state and number, date, total and status. The context string is set by the constructor,
 * and the class holds data only.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Bill;
using System;

namespace EntityCache.Business.Accounting.Bill
{
    public class BillMasterBusiness : IBillMaster
    {
        public string ContextGuid { get; set; }

        public Guid Guid { get; set; }

        public Guid CashierGuid { get; set; }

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

}
