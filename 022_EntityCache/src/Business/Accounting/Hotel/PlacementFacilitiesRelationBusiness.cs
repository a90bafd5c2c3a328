/*
 * Pairs a placement Guid with a facilities Guid and keeps the context string given to its
 * constructor. It has no behaviour beyond holding these values.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace EntityCache.Business.Accounting.Hotel
{
public class PlacementFacilitiesRelationBusiness : IPlacementFacilitiesRelation, PacketParser.Entities.Interfaces.IHasContext
{
    public Guid PlacementGuid {get; set;}
    public Guid FacilitiesGuid {get; set;}
    public string ContextGuid { get; set; }
    
    public PlacementFacilitiesRelationBusiness(string contextGuid)
    {
      ContextGuid = contextGuid;
    }
}
}
