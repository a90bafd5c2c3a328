/*
 * Declares a receipt header: number, description, discount, customer and order Guids, people
 * count, date and an optional presenter.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    public interface IReceipt:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        string Description { get; set; }
        int Number { get; set; }
        decimal Discount { get; set; }
        Guid CustomerGuid { get; set; }
        /// <summary>
        /// Penalty has no setter here, so code holding only IReceipt can read it but not assign it.
        /// </summary>
        decimal Penalty { get; }
        int PepolCount { get; set; }
        Guid OrderGuid { get; set; }
        DateTime DateM { get; set; }
        Guid? PresenterGuid { get; set; }
    }
}
