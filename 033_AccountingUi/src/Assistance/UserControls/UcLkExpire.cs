using System.Threading.Tasks;
using FormCustom.Forms;
using PacketParser.Entities;

namespace AccountingUi.Assistance.UserControls
{
    /// <summary>
    /// The dashboard's card of the licence's expiry: the expiry display of the lock as the lock
    /// manager reports it for the package.
    /// </summary>
    public class UcLkExpire : UcLkExpireDisplay
    {
        public Task InitAsync(string contextGuid, ILockInformationManager lockManager, Package package)
            => SetContextGuidAsync(contextGuid, lockManager, package);
    }
}
