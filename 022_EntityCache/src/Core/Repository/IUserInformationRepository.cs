using EntityCache.Business;
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// Local user record; it has no Guid key, so only one such row is looked up.
    /// </summary>
    public interface IUserInformationRepository : INoGuidRepository<UserInformationBusiness>
    {
        Task<UserInformationBusiness> GetAsync(CancellationToken token, string tranName = "");
        /// <summary>
        /// Looks the record up by username and password.
        /// </summary>
        Task<UserInformationBusiness> GetByCredentialAsync(string username, string password, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> UpdateAsync(UserInformationBusiness item, string username, string password, short tryCount, CancellationToken token, string tranName = "");
        /// <summary>
        /// با این متد چک میشود که آیا اطلاعاتی در دیتابیس وجود دارد یا خیر
        /// در صورت وجود اپدیت و در صورت نبود مجدد سعی در ایجاد ردیفی میکند
        /// با توجه به کم بودن سناریوی لازم به فایلی ساخته نشده
        /// شماره کاربری جدید بایستی علاوه بر سرور در دیتابیس ذخیره شود
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(UserInformationBusiness item, CancellationToken token, short tryCount, string tranName = "");
        /// <summary>
        /// Customer credentials of the last lookup by credential (or of the last login stored); a
        /// login answer that names no credentials is stored under them.
        /// </summary>
        string CustomerUsername { get; }
        string CustomerPassword { get; }
        /// <summary>
        /// Stores the user information a login answer carries under the given customer credentials
        /// (null: CustomerUsername/CustomerPassword) and returns it; value stays null when the answer
        /// holds no user information.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<UserInformationBusiness>> InitializeAsync(PacketParser.EventArgs.LoginResponseEventArgs login,
            string customerUsername = null, string customerPassword = null, short tryCount = 10, string tranName = "",
            CancellationToken token = default, PacketParser.Entities.WebContextHolder context = null);
    }
}
