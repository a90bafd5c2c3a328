/*
 * Lets an item remove itself asynchronously and return a ReturnedSaveFuncInfo; every one of its
 * four arguments is required.
 */
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Interfaces
{
  public interface IDataItem
  {
    Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount, CancellationToken token, string tranName);
  }
}
