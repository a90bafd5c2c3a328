/*
 * Loads one T by an untyped id, synchronously or asynchronously.
 */
using System.Threading.Tasks;

namespace PacketParser.DalInterfaces
{
    public interface IDal<T>
    {
        T Get(object Id);

        Task<T> GetAsync(object Id);
    }
}
