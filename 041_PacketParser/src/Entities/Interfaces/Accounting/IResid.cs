/*
 * Declares a record with a long ID2 and DateM, Date1 and Date2 times. It holds decimal Price, Qt
 * and Mandeh values, PrdModel, PrdColor and PrdSerial strings, and Problems and Darkhast text.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IResid : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        long ID2 { get; set; }
        DateTime DateM { get; set; }
        string Description { get; set; }
        DateTime Date1 { get; set; }
        DateTime Date2 { get; set; }
        /// <summary>
        /// GuidVahed and TafsilGuid are nullable, so a record may lack either link.
        /// </summary>
        Guid? GuidVahed { get; set; }
        decimal Price { get; set; }
        decimal Qt { get; set; }
        decimal Mandeh { get; set; }
        string PrdModel { get; set; }
        string PrdColor { get; set; }
        string PrdSerial { get; set; }
        Guid? TafsilGuid { get; set; }
        string Problems { get; set; }
        string Darkhast { get; set; }
    }
}
