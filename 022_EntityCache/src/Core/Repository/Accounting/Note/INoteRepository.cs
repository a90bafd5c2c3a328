/*
 * Declares the note repository contract. Besides the synchronisable members inherited from
 * ISyncRepository, it adds one count and two listing queries. Each takes a cancellation token and
 * a transaction name string.
 */
using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Accounting.Note
{
    /// <summary>
    /// Also inherits IEditableDelivery, so one implementation must satisfy both contracts.
    /// </summary>
    public interface INoteRepository : ISyncRepository<NoteBusiness>, IEditableDelivery
    {
        Task<int> CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName);
        /// <summary>
        /// Takes a group Guid and a nullable NoteStatus, and returns an IEnumerable.
        /// </summary>
        Task<IEnumerable<NoteBusiness>> GetAllAsync(Guid groupGuid, NoteStatus? status, CancellationToken token, string tranName);
        /// <summary>
        /// This overload takes a NoteFilter instead and returns a List. Its parameter order also
        /// differs, with the token placed first.
        /// </summary>
        Task<List<NoteBusiness>> GetAllAsync(CancellationToken token, NoteFilter filter, string tranName);
    }
}
