/*
 * Converts payment rows between the business model and the database entity, and guards saves so
 * stored metadata is not lost. One nested mapper handles both directions and serves as both
 * MapFromDatabase and MapToDatabase. SaveAsync loads the rows already stored under the master. It
 * rejects the batch if any incoming item has dropped metadata that its stored counterpart still
 * has, and otherwise hands the items to the base save. Dispose releases the mapper, so both
 * mapping properties return null afterwards.
 */
using JallaLio.Entities.Base;
using JallaLio.Entities.Details;
using JallaLio.Entities.Masters;
using JallaLio.Extensions;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Public.Base;
using JallaLio.Persistence.Repositories.Public.Details;
using PelnodorConstDefaults.CSDefaults;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Core.Repository.Accounting.Master;
using EntityCache.Core.Repository.Core.Accounting;
using EntityCache.Core.Repository.Dockets;
using EntityCache.Core.Repository.MetaData;
using EntityCache.Core.Repository.Public;
using EntityCache.Core.Repository.Public.Details;
using LimitedSizeConcurrentDictionary;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Enums;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Enums;
using PacketParser.Enums.ServerMsg.Accounting;
using PacketParser.Filters;
using PacketParser.Functions;
using PacketParser.Functions.Accounting;
using PacketParser.Mapping;
using PacketParser.Models;
using PacketParser.Models.Accounting.Reports;
using PacketParser.Models.Cache;
using PacketParser.Models.Core;
using PacketParser.Models.Login;
using PacketParser.Models.Public;
using PacketParser.Models.Sanads;
using PersianDate.Standard;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class PardakhtBankPersistenceRepository : PersistenceMasterRepository<PardakhtBankBusiness, PardakhtBank>, IPardakhtBankRepository
    {

        /// <summary>
        /// Set by the first Dispose call so that later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }


        /// <summary>
        /// Both properties return the same mapper instance because it implements both directions.
        /// After Dispose they return null.
        /// </summary>
        public override IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank> MapToDatabase { get => Mapper; }

        private class mapper : IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank>, IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness>

        {
            /// <summary>
            /// Business-to-entity direction. A null source yields null rather than an empty entity.
            /// A supplied destination is overwritten field by field; otherwise a new entity is
            /// created.
            /// </summary>
            public async Task<PardakhtBank> MapAsync(string contextGuid, PardakhtBankBusiness source, PardakhtBank destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new PardakhtBank();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    // A null RowDesc is stored as "". Because the reverse mapping copies
                    // Description back unchanged, a null description comes back as "".
                    destination.Description = source.RowDesc ?? "";
					destination.Number = source.Number;
					destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.DecimalGuid = source.DecimalGuid;
					destination.MasterGuid = source.MasterGuid;
					// ShortDescription is not copied from a field but computed from the
					// Account-system print text. This awaited call is why this direction is truly
					// async.
					destination.ShortDescription = await source.GetAndroidPrintTextAsync(EnSystem.Account, token, tranName);
					// Metadata is stored as a JSON string. The reverse mapping parses it back as
					// PardakhtHavaleMetaData.
					destination.MetaData = source.MetaData.ToStringJson();
                    // Ordinal is copied directly here, but the reverse mapping restores it through
                    // SetOrdinal for the Account system.
                    destination.Ordinal = source.Ordinal;
                    destination.BankRealAccount = source.BankRealAccount;

                    destination.WageGuid = source.WageGuid;
                    destination.WageTafsilGuid = source.WageTafsilGuid;
                    destination.WageMoeinGuid = source.WageMoeinGuid;
                    destination.WagePrice = source.WagePrice;
                }
                catch (Exception ex)
                {
                    // The exception is logged and rethrown, so callers still see the mapping
                    // failure.
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// Entity-to-business direction. It runs synchronously and returns a completed Task.
            /// ContextGuid is assigned even when a destination is passed in, so a reused object
            /// always carries the current context.
            /// </summary>
            public Task<PardakhtBankBusiness> MapAsync(string contextGuid, PardakhtBank source, PardakhtBankBusiness destination = null, string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();
            
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
            
                    if (destination == null)
                        destination = new PardakhtBankBusiness(contextGuid);
            
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.RowDesc = source.Description;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.BankRealAccount = source.BankRealAccount;
                    destination.MasterGuid = source.MasterGuid;
                    // Parses the JSON written by the other direction back into the typed metadata
                    // object that SaveAsync later checks for null.
                    destination.MetaData = PacketParser.Json.FromJson<PardakhtHavaleMetaData>(source.MetaData);
                    destination.SetOrdinal(EnSystem.Account, source.Ordinal);
            
                    destination.WageGuid = source.WageGuid;
                    destination.WageTafsilGuid = source.WageTafsilGuid;
                    destination.WageMoeinGuid = source.WageMoeinGuid;
                    destination.WagePrice = source.WagePrice;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities with this mapper as the per-item
            /// converter.
            /// </summary>
            public Task<List<PardakhtBank>> MapListAsync(string contextGuid, IEnumerable<PardakhtBankBusiness> source, List<PardakhtBank> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<PardakhtBankBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtBank> source, List<PardakhtBankBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        /// <summary>
        /// Shared by both mapping properties and set to null on Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public PardakhtBankPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Disposal runs once. Errors are logged and swallowed, so Dispose never throws.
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
        /// Saves the detail rows of one master, but first blocks any update that would clear
        /// metadata the database already holds.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtBankBusiness> item, Guid masterGuid, short tryCount, CancellationToken token, string tranName)
        {
            // The check sits outside the try block, so a missing transaction name propagates as
            // ArgumentNullException instead of becoming a returned error.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Reads the stored rows for the same master under the caller's transaction, so the
                // comparison sees that transaction's data.
                var exists = await GetAllAsync(masterGuid, token, tranName);
                if (exists != null && exists.Any())
                    foreach (var exist in exists)
                    {
                        // Items are matched to stored rows by Guid. Incoming items with no stored
                        // counterpart are new and are not checked.
                        var p = item.FirstOrDefault(q => q.Guid == exist.Guid);
                        // Example: the stored row has metadata and the incoming item with the same
                        // Guid has null. The whole batch then fails before anything is saved.
                        if (p != null && exist.MetaData != null && p.MetaData == null)
                        {
                            throw new Exception("MetaData for PardakhtBank is Removed!");
                        }
                    }

                return await base.SaveAsync(item, masterGuid, tryCount, token, tranName);
            }
            catch (Exception ex)
            {
                // Failures, including the metadata check, are recorded in the result instead of
                // thrown, so callers must inspect the returned info.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
