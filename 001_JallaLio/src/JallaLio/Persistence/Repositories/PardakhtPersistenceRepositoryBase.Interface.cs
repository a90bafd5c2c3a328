/*
 * Bridges the payment store to the interface its callers use, and turns a payment business object
 * into its table row. GetAllAsync only reorders its arguments for the other overload. The count
 * runs one query on a context fetched for the transaction name. The cache hooks do nothing. The
 * mapping fills a new or passed-in row field by field, awaiting the computed balances, party name
 * and Id2, and SaveAsync then writes that row.
 */
using JallaLio.Model;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The members of EntityCache's payment repository interface in the form its business class
    /// calls them, and the mapping of a payment header to its table row.
    /// </summary>
    public abstract partial class PardakhtPersistenceRepositoryBase
    {
        /// <summary>
        /// The arguments are only reordered, with tranName moved to the front for the overload
        /// taking it first.
        /// </summary>
        public Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token, string tranName)
            => GetAllAsync(tranName, filter, token);

        /// <summary>
        /// The number of stored payments; a status, when given, counts only those of it.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            // The context is cast to Acc_ModelContext to reach the Pardakht set.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // A null status puts no condition on the rows, so every payment is counted;
                // otherwise only rows whose Status equals it are counted, e.g. false counts just
                // rows stored with false.
                return await context.Pardakht.CountAsync(q => status == null || q.Status == status, token).ConfigureAwait(false);
            }
            finally
            {
                // A context fetched without a transaction name belongs to this call and is
                // disposed here; a named one stays open for its transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        // The database store keeps no cache of its own; the cache repository in front of it does.
        public Task Add2CacheAsync(PardakhtBusiness item, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedAsync(CancellationToken token, string tranName) => Task.CompletedTask;

        private partial class mapper
        {
            /// <summary>
            /// Maps the payment header to its table row (the lines are saved by their own
            /// repositories); the sums, balances and party name are stored with it for the lists.
            /// </summary>
            public async Task<Entities.Pardakht> MapAsync(string contextGuid, PardakhtBusiness source, Entities.Pardakht destination = null, string tranName = "", CancellationToken token = default)
            {
                // A null source gives null and leaves any passed destination untouched.
                if (source == null)
                    return null;
                // A passed-in row is updated in place, so columns not set below keep their old
                // values.
                destination ??= new Entities.Pardakht();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Source = source.Source;
                // The balances and party name are awaited with HesabdariShakhes4, the same system
                // the load mapping passes for the line lists; the load mapping reads the balances
                // back through SetBeforeAccount and SetAfterAccount.
                destination.BeforeAccount = await source.GetBeforeAccountAsync(EnSystem.HesabdariShakhes4, token, tranName).ConfigureAwait(false);
                destination.AfterAccount = await source.GetAfterAccountAsync(EnSystem.HesabdariShakhes4, token, tranName).ConfigureAwait(false);
                destination.FullName = await source.GetFullNameAsync(EnSystem.HesabdariShakhes4, tranName, token).ConfigureAwait(false);
                destination.IsTemp = source.IsTemp;
                destination.AndroidIme = source.AndroidIme;
                destination.CpuSerial = source.CpuSerial;
                destination.HddSerial = source.HddSerial;
                destination.LkSerial = source.LkSerial;
                destination.Ip = source.Ip;
                destination.IsRead = source.IsRead;
                destination.Date = source.Date;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                // Id2 comes from GetId2Async with the token and transaction rather than a plain
                // copy.
                destination.Id2 = await source.GetId2Async(token, tranName).ConfigureAwait(false);
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.UserGuid = source.UserGuid;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                // The per-kind sums are stored so the report mapping can read them without loading
                // lines; SumBank shows up there as SumHavale.
                destination.Sum = source.Sum;
                destination.SumCheckM = source.SumCheckM;
                destination.SumCheckSh = source.SumCheckSh;
                destination.SumEnteghal = source.SumEnteghal;
                destination.SumBank = source.SumBank;
                destination.SumNaghd = source.SumNaghd;
                destination.TransferDate = source.TransferDate;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.StatusId = source.StatusId;
                // A null MetaData is stored as an empty string, which the load mapping treats as
                // no metadata and does not parse; the bank statement duplicate check in SaveAsync
                // searches this text.
                destination.MetaData = source.MetaData?.ToStringJson() ?? "";
                destination.DateUtc = source.DateUtc;
                destination.DateMoaser = source.DateMoaser;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                return destination;
            }
        }
    }
}
