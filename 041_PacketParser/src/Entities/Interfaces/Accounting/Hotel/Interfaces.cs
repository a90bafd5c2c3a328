/*
 * Declares the hotel accounting contracts for receipts, their detail lines, rooms, and two link
 * records. They hold properties only and no logic. Receipts, detail lines and rooms share
 * IHasGuid, IHasModified, IHasStatus and IHasJustGuid. Records refer to each other by Guid values,
 * not object references.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    /// <summary>
    /// Joins one customer Guid to one receipt Guid, with no identity of its own.
    /// </summary>
    public interface ICustomerRecipt
    {
        Guid CustomerGuid { get; set; }
        Guid ReciptGuid { get; set; }
    }

    
    public interface IRecept : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Description { get; set; }
        int Number { get; set; }

        decimal Discount { get; set; }
        Guid CustomerGuid { get; set; }
        /// <summary>
        /// Read-only here, unlike Penalty on IReciptDetal, so callers cannot set it through this
        /// interface.
        /// </summary>
        decimal Penalty { get; }


        int PepolCount { get; set; }
        Guid OrderGuid { get; set; }

        DateTime DateM { get; set; }

        /// <summary>
        /// Nullable, so a receipt may have no presenter.
        /// </summary>
        Guid? PresenterGuid { get; set; }
    }

    /// <summary>
    /// IHasMasterGuid ties each detail line to its owning record.
    /// </summary>
    public interface IReciptDetal:IHasGuid, IHasModified, IHasStatus, IHasJustGuid,IHasMasterGuid
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set;}

        decimal Tax { get; set; }
        decimal TaxPercent { get; set; }
        decimal Avarez { get; set; }
        decimal AvarezPercent { get; set; }
        decimal Discount { get; set; }
        decimal DiscountPercent { get; set; }
        decimal ExtraPrice { get; set; }

        decimal Penalty { get; set; }
        decimal PricePerNight { get; set; }
        int ExtraCount { get; set; }

    }


    public interface IRoom : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int Number { get; set; }
        EnRoomType Type { get; set; }
        int BedCount { get; set; }
        /// <summary>
        /// IRoom declares MasterGuid itself rather than through IHasMasterGuid.
        /// </summary>
        Guid MasterGuid { get;set; }
        decimal PricePerNight { get; set; }
        decimal ExtraPrice { get; set; }
    }

    /// <summary>
    /// Joins a facilities Guid to a room Guid.
    /// </summary>
    public  interface IRoomFacilities
    {
        Guid FacilitiesGuid { get; set; }
        Guid RoomGuid { get; set; }
    }
}
