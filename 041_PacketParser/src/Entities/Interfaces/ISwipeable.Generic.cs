/*
 * Lets callers read and replace an implementer's whole List<T> of items.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.Interfaces
{
  public interface ISwipeable<T>
  {
    List<T> GetItems();
    void SetItems(List<T> items);
  }
}
