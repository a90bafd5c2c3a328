/*
 * Maps table Acc_PlacementFacilitiesRelation. Each row joins one placement, exposed as Room, to
 * one Facilities row through PlacementGuid and FacilitiesGuid.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using JallaLio.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;

[Table("Acc_PlacementFacilitiesRelation")]
public class PlacementFacilitiesRelation : IPlacementFacilitiesRelation
{
    public Guid PlacementGuid { get; set; }
    public Guid FacilitiesGuid { get; set; }
    public Placement Room { get; set; }
    public Facilities Facility { get; set; }
    
}
