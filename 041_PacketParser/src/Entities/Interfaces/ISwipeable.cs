/*
 * Removes the item at a position; the method returns void, not a Task, even though it takes a
 * CancellationToken.
 */
using System.Threading;

namespace PacketParser.Entities.Interfaces
{
  public interface ISwipeable
  {
    void SwapedItemToRemove(int position, CancellationToken token);

  }
}
