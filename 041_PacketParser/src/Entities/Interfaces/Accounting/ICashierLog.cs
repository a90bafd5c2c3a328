using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// Audit row for a cashier action on a document.
    /// </summary>
    public interface ICashierLog : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid SanadGuid { get; set; }
        Document SanadType { get; set; }
        string Title { get; set; }
        DateTime DateM { get; set; }
        Guid CashierGuid { get; set; }
        /// <summary>
        /// Serialized values from before and after the change.
        /// </summary>
        string Ser_OLD { get; set; }
        string Ser_New { get; set; }
        ENAction Action { get; set; }
        WebEntityLog LogType { get; set; }
        EnSystem System { get; set; }
    }
}
