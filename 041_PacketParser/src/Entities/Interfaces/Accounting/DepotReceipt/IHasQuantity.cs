/*
 * Exposes a read-only Quantity that callers of this interface change through SetQuantityAsync.
 */
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Interfaces.Accounting.DepotReceipt
{
  public interface IHasQuantity
  {
    decimal Quantity { get; }
    /// <summary>
    /// These defaults apply only when the call goes through this interface; a call through the
    /// class type uses that class's own defaults.
    /// </summary>
    Task SetQuantityAsync(EnSystem system, decimal quantity, CancellationToken token = default, string tranName = "");
  }
}
