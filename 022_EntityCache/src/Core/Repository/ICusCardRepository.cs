/*
 * Extends the IRepository contract for CusCardBusiness with listings by customer Guid or by search
 * text, a lookup by card number, and a listing projected to CustomerCardModel.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using EntityCache.Business.Customers;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface ICusCardRepository : IRepository<CusCardBusiness>
    {
        Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(Guid custGuid, bool? status, CancellationToken token, string tranName);

        /// <summary>
        /// Here the token comes before the nullable status, unlike GetAllByCusGuidAsync, so
        /// positional calls must keep this order.
        /// </summary>
        Task<IEnumerable<CusCardBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName);

        Task<CusCardBusiness> GetAsync(string cardNumber, CancellationToken token, string tranName);

        Task<IEnumerable<CustomerCardModel>> GetAllModelAsync(CancellationToken token, string tranName);
    }
}
