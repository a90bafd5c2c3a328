/*
 * One detail row of a TTMSBusiness, pointing at another document through AsGuid and AsType.
 * MasterGuid holds the owning header's Guid, which TTMSBusiness fills in when the row is added.
 * The Serializable base supplies the Dispose that ClearListSanad calls.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.TTMS;
namespace EntityCache.Business.Accounting.TTMS
{
  public class TTMSDetBusiness: Serializable<TTMSDetBusiness>,ITTMSDetail, PacketParser.Entities.Interfaces.IHasContext
  {
    public Guid Guid{ get; set; }
    public Guid AsGuid { get; set; }
    public Document AsType{ get; set; }
    public string Description {get; set; }
    public DateTime Modified { get; set; }
    public bool Status { get; set; }
    public Guid MasterGuid { get ; set; }
    public string ContextGuid { get; set; }

    public TTMSDetBusiness(string contextGuid)
    {
      ContextGuid = contextGuid;
    }
  }
}
