/*
 * Converts bank-payment rows between the business object and the database entity, in both
 * directions, and saves them. One private mapper instance implements both directions. The
 * repository hands it to the base class through MapFromDatabase and MapToDatabase, so base reads
 * and writes go through it. SaveAsync needs a transaction name and reads the rows stored under the
 * master. It then passes the save to the base, and any failure comes back as a logged error in the
 * returned result rather than as an exception. Dispose is guarded by a flag and clears the mapper
 * before disposing the base.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class PardakhtBankPersistenceRepository : PersistenceMasterRepository<PardakhtBankBusiness, PardakhtBank>, IPardakhtBankRepository
    {
        /// <summary>
        /// Set only by Dispose and never reset. Dispose checks it first, so a second call does
        /// nothing.
        /// </summary>
        public bool IsDisposed { private set; get; } = false;

        /// <summary>
        /// The mapper class holds no fields, so one instance can serve as both the read and the
        /// write mapper below.
        /// </summary>
        private mapper Mapper { set; get; } = new mapper();


        /// <summary>
        /// Both properties return the same Mapper object, and after Dispose has cleared it they
        /// return null.
        /// </summary>
        public override IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank> MapToDatabase => Mapper;
        public PardakhtBankPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Exceptions thrown here, including those from base.Dispose, are logged and swallowed, so
        /// callers of Dispose never see them.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                // The flag is set before the base is disposed, so a later call returns early even
                // if base.Dispose throws.
                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                exp.StartLog();

            }
        }


        /// <summary>
        /// A null or empty tranName throws ArgumentNullException before any work, so this save only
        /// runs inside a named transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtBankBusiness> item, Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }

            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {


                    // Loads the rows already stored under masterGuid within the same transaction
                    // and token before the save runs.
                    var res = await GetAllAsync(masterGuid, token: token, tranName: tranName).ConfigureAwait(false);
                    // On success the base's result is returned directly; ret is used only on the
                    // failure path.
                    return await base.SaveAsync(item, masterGuid, token, tranName).ConfigureAwait(false);
                }
                catch (Exception exp)
                {
                    // Every exception, cancellation included, is logged and recorded in ret rather
                    // than rethrown, so callers must inspect the returned info to detect failure.
                    WebErrorLog.Instance.StartLog(exp); ret.AddReturnedValue(exp);
                }
                return ret;
            }
        }

        /// <summary>
        /// Implements both mapping directions for single items. The list overloads pass this same
        /// mapper to the MapListAsync extension.
        /// </summary>
        private class mapper : IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank>,
            IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness>
        {

            /// <summary>
            /// Maps business to entity. A null source yields null even when a destination was
            /// passed; otherwise the given destination is updated in place, or a new entity is
            /// created when none is given.
            /// </summary>
            public async Task<PardakhtBank> MapAsync(string contextGuid, PardakhtBankBusiness source,
                PardakhtBank destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                        }
                        else
                        {
                            if (destination == null)
                            {
                                destination = new PardakhtBank()
                                {

                                };
                            }


                            destination.Guid = source.Guid;
                            destination.Modified = source.Modified;
                            destination.DateM = source.DateM;
                            // A null RowDesc becomes an empty string, so Description is never null
                            // after this mapping; the reverse direction copies Description back
                            // unchanged.
                            destination.Description = source.RowDesc ?? "";
                            destination.Number = source.Number;
                            destination.Price = source.Price;
                            destination.TafsilGuid = source.TafsilGuid;
                            destination.MoeinGuid = source.MoeinGuid;
                            destination.DecimalGuid = source.DecimalGuid;
                            destination.MasterGuid = source.MasterGuid;
                            // ShortDescription is not a copied field. It is text the business
                            // object builds asynchronously for the given system, using the token
                            // and transaction name, so this step can be cancelled.
                            destination.ShortDescription = await source.GetAndroidPrintTextAsync(EnSystem.Parsian
                            , token, tranName).ConfigureAwait(false);
                            // MetaData is stored as a JSON string; the reverse mapping parses it
                            // back into PardakhtHavaleMetaData.
                            destination.MetaData = source.MetaData.ToStringJson();
                            destination.Ordinal = source.Ordinal;
                            destination.BankRealAccount = source.BankRealAccount;
                            destination.WageGuid = source.WageGuid;
                            destination.WageTafsilGuid = source.WageTafsilGuid;
                            destination.WageMoeinGuid = source.WageMoeinGuid;
                            destination.WagePrice = source.WagePrice;
                            // DateUtc is computed from the DateM just assigned, not taken from
                            // source.DateUtc. For example, a local DateM of 12:00 at UTC+03:30
                            // gives 08:30 UTC; a DateM already of Utc kind is kept as is.
                            destination.DateUtc = destination.DateM.ToUniversalTime();
                        }
                    }
                    catch (System.OperationCanceledException exp)
                    {
                        throw;
                    }
                    catch (Exception exp)
                    {
                        // An error whose message contains either text is treated as cancellation
                        // and rethrown as OperationCanceledException without logging; any other
                        // error is logged and rethrown as is.
                        if (exp.Message.Contains("Operation cancelled by user.")
                            || exp.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        else
                        {
                            exp.StartLog();
                            throw;
                        }

                    }
                    return destination;
                }
            }
            /// <summary>
            /// Maps entity to business, mirroring the method above. A null source gives null;
            /// otherwise, when no destination is supplied, a new business object is created for
            /// contextGuid.
            /// </summary>
            public async Task<PardakhtBankBusiness> MapAsync(string contextGuid,
                PardakhtBank source, PardakhtBankBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                        }
                        else
                        {
                            if (destination == null)
                            {
                                destination = new PardakhtBankBusiness(contextGuid);
                            }


                            // ContextGuid is assigned even to a destination that was passed in, so
                            // a reused object takes the caller's context.
                            destination.ContextGuid = contextGuid;
                            destination.Guid = source.Guid;
                            destination.Modified = source.Modified;
                            destination.DateM = source.DateM;
                            destination.RowDesc = source.Description;
                            destination.Number = source.Number;
                            // Price and ordinal go through setters taking the system, not plain
                            // assignment, so the business object can apply its own logic.
                            destination.SetPrice(EnSystem.Parsian, source.Price);
                            destination.TafsilGuid = source.TafsilGuid;
                            destination.MoeinGuid = source.MoeinGuid;
                            destination.DecimalGuid = source.DecimalGuid;
                            destination.BankRealAccount = source.BankRealAccount;
                            destination.MasterGuid = source.MasterGuid;
                            // Reads the JSON written by the forward mapping. ShortDescription is
                            // not read back, because only the forward direction produces it.
                            destination.MetaData = source.MetaData.FromJson<PardakhtHavaleMetaData>();
                            destination.SetOrdinal(EnSystem.Parsian, source.Ordinal);

                            destination.WageGuid = source.WageGuid;
                            destination.WageTafsilGuid = source.WageTafsilGuid;
                            destination.WageMoeinGuid = source.WageMoeinGuid;
                            destination.WagePrice = source.WagePrice;

                            // Unlike the forward mapping, DateUtc is copied as stored rather than
                            // recomputed from DateM.
                            destination.DateUtc = source.DateUtc;


                        }
                    }
                    catch (System.OperationCanceledException exp)
                    {
                        throw;
                    }
                    catch (Exception exp)
                    {
                        if (exp.Message.Contains("Operation cancelled by user.")
                            || exp.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        else
                        {
                            exp.StartLog();
                            throw;
                        }

                    }
                    return destination;
                }
            }


            /// <summary>
            /// Both list overloads pass this mapper, contextGuid, destination and tranName to the
            /// MapListAsync extension.
            /// </summary>
            public Task<List<PardakhtBank>> MapListAsync(string contextGuid, IEnumerable<PardakhtBankBusiness> source
                , List<PardakhtBank> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination

                     , tranName: tranName);
            }

            public Task<List<PardakhtBankBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtBank> source
                , List<PardakhtBankBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this
          , destination
                     , tranName: tranName);

            }
        }

    }
}
