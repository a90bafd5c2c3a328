using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;

namespace JALLEDEX
{
    /// <summary>
    /// The lock information the licence-expiry displays (the main window's progress bar, the
    /// dashboard's card) read: the lock as the licence web service reports it
    /// (Demo.CheckLKWithWebServiceAsync), for the context it was made for.
    /// </summary>
    public class LockInformationManager : FormCustom.Forms.ILockInformationManager
    {
        public string ContextGuid { get; }

        public LockInformationManager(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public override Task<ReturnedSaveFuncInfoWithValue<LKInfo>> CheckLkWithWebServiceAsync(Package package,
            bool ignoreHttpExceptions, LKInfo lk = null)
            => Demo.CheckLKWithWebServiceAsync(lk, package, ignoreHttpExceptions);
    }
}
