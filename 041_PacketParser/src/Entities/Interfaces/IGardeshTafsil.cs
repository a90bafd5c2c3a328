using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// One ledger movement of an account: the voucher row it comes from (SanadNO, RowIndex), the
    /// accounts at each level, debit, credit and running balance (Rem), and the document and
    /// product it was raised for.
    /// </summary>
    public interface IGardeshTafsil : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid? AsGuid { get; set; }
        short AsType { get; set; }
        DocumentDet AsTypeEnum { get; set; }
        Document EnAsType { get; set; }
        decimal Bazaryab { get; set; }
        decimal Credit { get; set; }
        decimal Debit { get; set; }
        decimal Rem { get; set; }
        DateTime Date { get; set; }
        DateTime DateMoaser { get; set; }
        Guid? DecimalGuid { get; set; }
        decimal DecimalPrice { get; set; }
        Guid? DepotGuid { get; set; }
        string Description { get; set; }
        Guid DetailGuid { get; set; }
        decimal Discount { get; set; }
        int Id2 { get; set; }
        Guid KolGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid? TafsilGuid { get; set; }
        Guid? PrdGuid { get; set; }
        decimal Price { get; set; }
        string RowDesc { get; set; }
        int RowIndex { get; set; }
        string SanadDesc { get; set; }
        int SanadNO { get; set; }
        int SanadSt { get; set; }
        string Serial { get; set; }
        Guid UGuid { get; set; }
        Guid? VGuid { get; set; }
    }
}
