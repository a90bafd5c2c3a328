/*
 * Declares two small contracts: removing an item for an EnSystem under a named transaction, and
 * getting or replacing a list of items.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public interface IDataItem
    {
        Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount, string tranName);
    }
    public interface ISwipeable<T>
    {
        List<T> GetItems();
        void SetItems(List<T> items);
    }
}
