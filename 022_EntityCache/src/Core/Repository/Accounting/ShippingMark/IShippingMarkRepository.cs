/*
 * Declares the repository contract for ShippingMarkBusiness entries, queried by an owner Guid
 * paired with a Document kind.
 */
using EntityCache.Business.Accounting.ShippingMark;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.ShippingMark
{
    public interface IShippingMarkRepository:INoGuidRepository<ShippingMarkBusiness>,IDisposable
    {
        /// <summary>
        /// The status flag is a non-nullable bool, so each call selects exactly one status value.
        /// </summary>
        Task<IEnumerable<ShippingMarkBusiness>> GetAllAsync(Guid asGuid, Document asType, bool status, CancellationToken token, string tranName = null);
        /// <summary>
        /// Combines a name with the same asGuid/asType pair.
        /// </summary>
        Task<ShippingMarkBusiness> GetAsync(string name, Guid asGuid, Document asType, CancellationToken token, string tranName = null);
    }
}
