/*
 * Declares a placement with required MasterGuid and GroupGuid, an int item count, a base price and
 * an extra price.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    public interface IPlacement:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        System.Guid MasterGuid { get; set; }
        System.Guid GroupGuid { get; set; }
        int ItemCount { get; set; }
        decimal Price { get; set; }
        decimal ExtraPrice { get; set; }
    }
}
