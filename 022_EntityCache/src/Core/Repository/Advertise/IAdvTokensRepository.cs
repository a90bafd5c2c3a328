/*
 * Declares the advertising tokens repository. It offers one lookup by SIM card number and
 * AdvertiseType, and three GetAllAsync overloads combining card number, type and a nullable
 * status.
 */
using EntityCache.Business.Advertise;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IAdvTokensRepository : IRepository<AdvTokensBusiness>
    {
        Task<AdvTokensBusiness> GetBySimCardAsync(long simCardNumber, AdvertiseType type, string tranName);

        /// <summary>
        /// The status parameter is nullable in every overload.
        /// </summary>
        Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(long simcardNumber, bool? status, string tranName);

        /// <summary>
        /// This overload takes both the number and the type. The ones around it take only one of
        /// them, so the argument list picks the overload.
        /// </summary>
        Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(long simcardNumber, AdvertiseType type, bool? status, string tranName);


        Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(AdvertiseType type, bool? status, string tranName);
    }
}
