/*
 * Computes the account changes a save or delete of a stock count would make. It builds the voucher
 * from the current lines, loads the stored version of the count and the voucher saved under that
 * version's number, and passes both to CalcChanges. The moein and tafsil variants convert the same
 * account-level list, so each call rebuilds the voucher.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Account changes of an inventory count: its freshly built voucher against the voucher stored
    /// for the saved sheet, the same way the receipt and payment documents report theirs.
    /// </summary>
    public partial class PrdAnbarGardaniBusiness
    {
        public async Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            // Built in memory from the current sums and account GUIDs; nothing is stored here.
            var newSanad = await GenerateSanadAsync(system, token, tranName);
            var old = await GetOldPage(token, tranName);
            // When no stored version exists, voucher number 0 is looked up, so a new count is
            // compared against whatever that lookup returns.
            var oldSanad = await SanadBusiness.GetAsync(ContextGuid, old?.SanadNo ?? 0, token, tranName);
            return CalcChanges.ComputeHesabChange(oldSanad, newSanad, isDeleteAction, autoSanadItemsForSave);
        }

        /// <summary>
        /// Each call reruns the full account-level computation, including voucher generation.
        /// </summary>
        public async Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => MoeinChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));

        public async Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => TafsilChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));
    }
}
