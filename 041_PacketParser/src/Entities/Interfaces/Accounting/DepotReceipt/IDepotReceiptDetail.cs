/*
 * One line of a depot receipt, placed by Ordinal, tied to its master through IHasMasterGuid and
 * optionally to a ReferenceGuid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.DepotReceipt
{
  public interface IDepotReceiptDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
  {
    string Description { get; set; }
    int Ordinal { get; set; }
    Guid? ReferenceGuid { get; set; }
  }


}
