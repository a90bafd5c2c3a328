/*
 * Abstract contract for checking a package's LKInfo against a web service, returning a result that
 * carries an LKInfo.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System.Threading.Tasks;

namespace FormCustom.Forms
{
    public abstract class ILockInformationManager
    {
        public abstract Task<ReturnedSaveFuncInfoWithValue<LKInfo>> CheckLkWithWebServiceAsync(Package package, bool ignoreHttpExceptions, LKInfo lk = null);
    }
}
