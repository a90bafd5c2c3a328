using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace PacketParser.TaxService
{
    /// <summary>
    /// مدیریت کننده اتصالات مالیاتی (کلاس واسط مخصوص سرور)
    /// </summary>
    public interface ITaxConnectionManager
    {
        /// <summary>
        /// The awaitOnSemaphore flag decides whether the call waits for the shared semaphore. The
        /// token cancels the wait. The connection is looked up by its client id. Use
        /// UnHandleConnectionAsync to release a connection that was taken but wrote no result, so
        /// the semaphore is not held.
        /// </summary>
        Task<ITaxApiConnection> GetConnectionAsync(string clientId, bool awaitOnSemaphore, CancellationToken token);
        /// <summary>
        /// در صورتی که تسک اتصال برقرار شده  بود ولی هیچ ریدیسی ننوشت
        /// برای جلوگیری از گیر افتادن سمافور می توان با این متد تسک رو خارج کرد
        /// </summary>
        Task UnHandleConnectionAsync(ITaxApiConnection sender);
        /// <summary>
        /// اگر اتصال متعلق به این گائید بود اتصالش رو بر می گرداند
        /// </summary>
        /// <param name="contextGuid">شماره منحصر به فرد رابطه اتصال</param>
        /// <param name="user">کاربر ورود کننده به درگاه</param>
        /// <param name="connectionUniqeId">شماره گائید اتصال برقرار شده</param>
        /// <param name="handleLoginResponse">آیا منتظر اتصال بماند؟</param>
        /// <param name="token">برای توقف دستورات</param>
        Task<ReturnedSaveFuncInfoWithValue<ITaxApiConnection>> GetOrHandleConnectionAsync(string contextGuid, Entities.WebUser user, string connectionUniqeId, bool handleLoginResponse, CancellationToken token);
        /// <summary>
        /// اگر اتصال متعلق به این گائید بود اتصالش رو بر می گرداند
        /// </summary>
        /// <param name="connection">اطلاعات اتصال</param>
        /// <param name="handleLoginResponse">آیا منتظر اتصال بماند؟</param>
        /// <param name="token">برای توقف دستورات</param>
        Task<ReturnedSaveFuncInfoWithValue<ITaxApiConnection>> GetOrHandleConnectionAsync(ConnectionEventArgs<WebTaxLogin> connection, bool handleLoginResponse, CancellationToken token);
    }
}
