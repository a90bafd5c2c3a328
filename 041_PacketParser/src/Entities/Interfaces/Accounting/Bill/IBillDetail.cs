/*
 * Links one bill line to its placement, its order and the master bill it belongs to.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Bill
{
  public interface IBillDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
  {
    Guid PlacementGuid { get; set; }
    Guid OrderGuid { get; set; }
    Guid MasterGuid { get; set; }
  }
}
