/*
 * Links a serial line to a detail Guid and a Document kind, with an IsVorod flag and a short
 * Ordinal.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
  public interface IPrdSerialDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
  {
    Guid DetailGuid { get; set; }
    Document AsType { get; set; }
    bool IsVorod { get; set; }
    short Ordinal { get; set; }
  }
}
