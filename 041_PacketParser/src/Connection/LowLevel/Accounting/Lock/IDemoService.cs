/*
 * Checks the lock for a version and package and returns a string result; it also takes an
 * ignoreHttpExceptions flag and a token.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface IDemoService
    {
        Task<ReturnedSaveFuncInfoWithValue<string>> CheckLockAsync(string version, Package package, bool ignoreHttpExceptions, CancellationToken token);
    }
}
