using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// Service receipt with up to four slots, and a price and percent for each service.
    /// </summary>
    public interface IResid : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        long ID2 { get; set; }
        DateTime DateM { get; set; }
        string Description { get; set; }
        DateTime Date1 { get; set; }
        DateTime Date2 { get; set; }
        Guid? GuidVahed { get; set; }
        ResidState State { get; set; }
        decimal Price { get; set; }
        float Qt { get; set; }
        /// <summary>
        /// Advance payment, with the rest held in Mandeh.
        /// </summary>
        decimal Beyane { get; set; }
        decimal Mandeh { get; set; }
        string PrdModel { get; set; }
        string PrdColor { get; set; }
        string PrdSerial { get; set; }
        Guid? TafsilGuid { get; set; }
        string Problems { get; set; }
        string Darkhast { get; set; }
        /// <summary>
        /// Nasab slots are nullable; an empty slot is null.
        /// </summary>
        Guid? Nasab1Guid { get; set; }
        Guid? Nasab2Guid { get; set; }
        Guid? Nasab3Guid { get; set; }
        Guid? Nasab4Guid { get; set; }
        Guid? Service1Guid { get; set; }
        Guid? Service2Guid { get; set; }
        Guid? Service3Guid { get; set; }
        Guid? Service4Guid { get; set; }
        /// <summary>
        /// Each price lines up with the service Guid of the same number.
        /// </summary>
        decimal Service1Price { get; set; }
        decimal Service2Price { get; set; }
        decimal Service3Price { get; set; }
        decimal Service4Price { get; set; }
        float Service1Percent { get; set; }
        float Service2Percent { get; set; }
        float Service3Percent { get; set; }
        float Service4Percent { get; set; }
        /// <summary>
        /// Null until an invoice is linked.
        /// </summary>
        Guid? FactorGuid { get; set; }
    }
}
