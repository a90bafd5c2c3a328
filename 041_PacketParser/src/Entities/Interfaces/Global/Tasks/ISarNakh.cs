/*
 * Declares the contract for a SarNakh record and for its numbers, where ISarNakhNumbers ties each
 * Number and Title back to a record through SarNakhGuid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Global.Tasks
{
    public interface ISarNakh : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Company { get; set; }
        string FullName { get; set; }
        Guid CashierGuid { get; set; }
        string Description { get; set; }
        short StatusId { get; set; }
        /// <summary>
        /// Nullable, so a record may have no IntroductionGuid, unlike the required CashierGuid.
        /// </summary>
        Guid? IntroductionGuid { get; set; }
        DateTime CreationDate { get; set; }
    }
    public interface ISarNakhNumbers
    {
        Guid SarNakhGuid { get; set; }
        string Number { get; set; }
        string Title { get; set; }
    }
}
