/*
 * Loads suggested-bank rows and converts them between the database entity and
 * SuggestedBankBusiness. GetAsync takes an Acc_ModelContext for the given transaction name, finds
 * the first row whose BankName matches, and hands it to the nested mapper. One mapper instance
 * serves as both MapFromDatabase and MapToDatabase for the base PersistenceRepository. Dispose
 * drops that instance, so both mapping properties return null afterwards.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    internal class SuggestedBankPersistenceRepository : PersistenceRepository<SuggestedBankBusiness, Entities.SuggestedBank>, ISuggestedBankRepository
    {
        public SuggestedBankPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// One instance handles both mapping directions; Dispose sets it to null, so
        /// MapFromDatabase and MapToDatabase return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The flag is set before base.Dispose runs, so repeated calls return at once. If
        /// base.Dispose throws, the error is only logged, and a later call will not try again.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns null when no row has exactly this BankName: FirstOrDefaultAsync yields null, and
        /// the mapper turns a null source into a null result. Query or mapping errors are logged
        /// and rethrown.
        /// </summary>
        public async Task<SuggestedBankBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000);
            var acc_Model = (Acc_ModelContext)context;
            using var monitor = new JaegerMonitor();
            try
            {
                var db=await acc_Model.SuggestedBanks.FirstOrDefaultAsync(p => p.BankName == name, token);
                return await MapFromDatabase.MapAsync(ContextGuid, db,tranName:tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                // The context is disposed here only when tranName is null or empty; with a
                // tranName this method leaves it open.
                if (string.IsNullOrEmpty(tranName)) await acc_Model.DisposeAsync();
            }
        }


        public override IItemAsyncMapper<Entities.SuggestedBank, SuggestedBankBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<SuggestedBankBusiness, Entities.SuggestedBank> MapToDatabase { get => Mapper; }

        public override IItemMapper<Entities.SuggestedBank, SuggestedBankBusiness> MapFromDatabaseNoneAsync { get => throw new NotImplementedException(); }

        private class mapper : IItemAsyncMapper<SuggestedBankBusiness, Entities.SuggestedBank>, IItemAsyncMapper<Entities.SuggestedBank, SuggestedBankBusiness>
        {
            /// <summary>
            /// Copies Guid, Modified, ShobeCode, AccountNo and BankName onto destination. A new
            /// entity is created only when none is passed, so an existing entity can be updated in
            /// place. A null source returns null even if a destination was given.
            /// </summary>
            public Task<Entities.SuggestedBank> MapAsync(string contextGuid, SuggestedBankBusiness source, Entities.SuggestedBank destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        destination ??= new Entities.SuggestedBank();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.ShobeCode = source.ShobeCode;
                        destination.AccountNo = source.AccountNo;
                        destination.BankName = source.BankName;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Copies the same five fields in the other direction and also assigns ContextGuid.
            /// Even a reused destination gets its ContextGuid replaced with the caller's
            /// contextGuid.
            /// </summary>
            public Task<SuggestedBankBusiness> MapAsync(string contextGuid, Entities.SuggestedBank source, SuggestedBankBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        destination ??= new SuggestedBankBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.ShobeCode = source.ShobeCode;
                        destination.AccountNo = source.AccountNo;
                        destination.BankName = source.BankName;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities.MapListAsync and pass this mapper
            /// for the per-item conversion.
            /// </summary>
            public Task<List<Entities.SuggestedBank>> MapListAsync(string contextGuid, IEnumerable<SuggestedBankBusiness> source, List<Entities.SuggestedBank> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<SuggestedBankBusiness, Entities.SuggestedBank>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<SuggestedBankBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.SuggestedBank> source, List<SuggestedBankBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Entities.SuggestedBank, SuggestedBankBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
