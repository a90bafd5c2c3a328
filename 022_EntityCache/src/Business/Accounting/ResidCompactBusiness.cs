using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A flat row of a repair receipt (resid) for lists: the receipt's own columns with the names of
    /// its product, unit, account and status already joined in, as the receipt list query returns them.
    /// </summary>
    public class ResidCompactBusiness : IHasContext
    {
        public ResidCompactBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public long ID2 { get; set; }
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public string Description { get; set; }
        public Guid ProductGuid { get; set; }
        public string PrdName { get; set; }
        public Guid PrdGroupGuid { get; set; }
        public Guid GuidVahed { get; set; }
        public string VahedName { get; set; }
        public decimal Price { get; set; }
        public decimal Qt { get; set; }
        public decimal Beyane { get; set; }
        public decimal Mandeh { get; set; }
        public string PrdModel { get; set; }
        public string PrdColor { get; set; }
        public string PrdSerial { get; set; }
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public string Problems { get; set; }
        public string Darkhast { get; set; }
        public string StateDisplay { get; set; }
        public short StatusId { get; set; }
        public Guid? SanadStatusReportGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public Guid? OrderGuid { get; set; }
        public string Reserve { get; set; }
    }
}
