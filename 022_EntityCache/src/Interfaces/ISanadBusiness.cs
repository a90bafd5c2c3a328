/*
 * Declares a document holding a read-only list of Sanad_DetBusiness rows with debit and credit
 * totals. Rows are added singly or in bulk, or removed, through asynchronous methods that take an
 * EnSystem.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;

namespace EntityCache.Interfaces
{
    public interface ISanadBusiness
    {
        event Func<Object, System.EventArgs, Task> OnSumChanged_static;
        decimal Debit { get; }
        decimal Credit { get; }
        string Description { get; set; }
        int SanadNo { get; set; }
        IReadOnlyList<Sanad_DetBusiness> ListSanad_Det { get; }
        Task<Sanad_DetBusiness> AddToListSanadAsync(Guid asGuid, Document asType, EnSystem system,CancellationToken token);
        Task<Sanad_DetBusiness> AddToListSanadAsync(Sanad_DetBusiness item, EnSystem system,CancellationToken token);
        /// <summary>
        /// appendCurrentItems defaults to false, and the token is optional here, unlike in the
        /// other list methods.
        /// </summary>
        Task AddRangeToListSanadAsync(List<Sanad_DetBusiness> Sanaddet, EnSystem system, bool appendCurrentItems = false,CancellationToken toke = new CancellationToken());
        Task RemoveFromListSanad(Guid Guid, EnSystem system,CancellationToken token);
    }
}
