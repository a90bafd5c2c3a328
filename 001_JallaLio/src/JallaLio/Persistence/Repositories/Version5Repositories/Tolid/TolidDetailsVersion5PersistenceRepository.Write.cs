/*
 * Holds the write members of three version-5 production-voucher detail repositories, for
 * materials, costs and export. Each of these members throws NotSupportedException, so none of them
 * saves or removes a detail row on version 5.
 */
using EntityCache.Business.Accounting.Tolid;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid
{
    // The detail rows of a version-5 production voucher are read only, as in the other version's
    // copies of these repositories: TolidVersion5PersistenceRepository.SaveAsync reports these
    // through its result.
    partial class TolidMavadVersion5PersistenceRepository
    {
        /// <summary>
        /// The expression body throws when the method is called rather than from a returned task,
        /// so a caller that keeps the task before awaiting it gets the exception at the call
        /// itself.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(List<TolidMavadBusiness> items, Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
    }

    partial class TolidHazineVersion5PersistenceRepository
    {
        public Task<ReturnedSaveFuncInfo> SaveAsync(List<TolidHazineBusiness> items, Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
    }

    partial class TolidExportVersion5PersistenceRepository
    {
        /// <summary>
        /// Unlike the other two saves, this one takes a single item and no cancellation token.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(TolidExportBusiness item, Guid masterGuid, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
    }
}
