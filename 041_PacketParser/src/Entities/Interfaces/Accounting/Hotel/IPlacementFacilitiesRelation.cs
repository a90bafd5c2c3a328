/*
 * Two Guids tying a facilities record to a placement, with nothing else.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    public interface IPlacementFacilitiesRelation
    {
        System.Guid FacilitiesGuid { get; set; }
        System.Guid PlacementGuid { get; set; }
    }
}
