namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;

    /// <summary>
    /// Stock of one product in one warehouse, where AnbarGuid and PrdGuid together identify the
    /// row.
    /// </summary>
    public interface IPrdAnbarRelation : IHasModified
    {
        double Amount { get; set; }
        Guid AnbarGuid { get; set; }
        Guid PrdGuid { get; set; }
        /// <summary>
        /// Threshold quantity, kept as a double like Amount.
        /// </summary>
        double Min { get; set; }
    }
}
