/*
 * Extends the ISyncRepository contract for ContactUsBusiness with one listing filtered by a
 * TypeContact value and a nullable status flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IContactUsRepository : ISyncRepository<ContactUsBusiness>
    {
        Task<IEnumerable<ContactUsBusiness>> GetAllAsync(TypeContact type,bool? status, CancellationToken token, string tranName);
    }
}
