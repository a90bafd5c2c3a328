/*
 * Declares a contract that builds a SanadBusiness and gathers change lists of products, hesab,
 * moein and tafsil entries, each for a given EnSystem.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Entities
{
    public interface IChangeIntegrity
    {
        Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName);

        Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction);

        /// <summary>
        /// These change-list methods take isDeleteAction to separate deletion from saving. The last
        /// three accept Document and Guid tuples through params, so callers may pass none.
        /// </summary>
        Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction,
            params Tuple<Document, Guid>[] autoSanadItemsForSave);

        Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction,
            params Tuple<Document, Guid>[] autoSanadItemsForSave);

        Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction,
            params Tuple<Document, Guid>[] autoSanadItemsForSave);
    }
}
