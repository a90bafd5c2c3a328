/*
 * Declares the user account repository, which joins the sync repository contract for
 * UserAccBusiness with editable delivery and adds one lookup by name.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using EntityCache.Core;
using PacketParser.Settings.Accounting;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public interface IUserAccRepository : ISyncRepository<UserAccBusiness>, IEditableDelivery
    {
        /// <summary>
        /// Looks the account up by a string name rather than a Guid; tranName is optional and null
        /// by default.
        /// </summary>
        Task<UserAccBusiness> GetAsync(string name, CancellationToken token, string tranName = null);
    }
}
