/*
 * Declares one abstract, asynchronous check of an LKInfo against a web service, giving back a
 * save-result wrapper.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Entities.Department;

namespace PacketParser.Assistance
{
    public abstract class ILockInformationManager
    {
        public abstract Task<ReturnedSaveFuncInfoWithValue<LKInfo>> CheckLkWithWebServiceAsync(Package package, bool ignoreHttpExceptions, LKInfo lk = null);
    }
}
