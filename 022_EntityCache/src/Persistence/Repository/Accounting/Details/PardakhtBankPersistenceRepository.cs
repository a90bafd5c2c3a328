/*
 * Converts PardakhtBank rows stored through SQLite to and from PardakhtBankBusiness objects for a
 * repository built on PersistenceMasterRepository. One nested mapper instance implements both
 * directions, and both overridden mapper properties return it. Each single-item conversion copies
 * the same ten fields, from Guid to MasterGuid. Reading into a business object also sets
 * ContextGuid. List conversions hand the whole collection to MapperUtilities together with that
 * same mapper. Dispose clears the mapper before disposing the base, so the mapper properties yield
 * null afterwards.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Entities.Details;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Details
{
    internal class PardakhtBankPersistenceRepository : PersistenceMasterRepository<PardakhtBankBusiness, PardakhtBank>, IPardakhtBankRepository
    {
        /// <summary>
        /// One mapper object serves both MapFromDatabase and MapToDatabase because the nested class
        /// implements both directions. It has no fields, so a single shared instance is enough for
        /// every call.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>سازنده کلاس</summary>
        public PardakhtBankPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {

        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The flag is set before base.Dispose runs, so a repeated call returns at once even if the
        /// base disposal threw. Any exception is logged through WebErrorLog and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Read direction: stored PardakhtBank entity to PardakhtBankBusiness.
        /// </summary>
        public override IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness> MapFromDatabase
        {
            get => Mapper;
        }

        /// <summary>
        /// Write direction: PardakhtBankBusiness to PardakhtBank entity.
        /// </summary>
        public override IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank> MapToDatabase
        {
            get => Mapper;
        }
        private class mapper : IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank>, IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness>
        {
            /// <summary>
            /// Fills the caller's destination in place when one is given, otherwise a new entity.
            /// For example, Price 1500 and Number 7 on the business object come out as Price 1500
            /// and Number 7 on the entity. contextGuid, tranName and token are not read.
            /// </summary>
            public async Task<PardakhtBank> MapAsync(string contextGuid, PardakhtBankBusiness source, PardakhtBank destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even if a destination was passed; that object is
                    // left untouched and the caller gets null back.
                    if (source is null)
                        destination = null;
                    else
                    {
                        if (destination == null)
                            destination = new PardakhtBank();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        destination.Number = source.Number;
                        destination.Price = source.Price;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.DecimalGuid = source.DecimalGuid;
                        destination.MasterGuid = source.MasterGuid;

                    }
                }
                catch (Exception exp)
                {
                    // If a copy throws, the exception is only logged, and the destination filled
                    // up to that point is still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            public async Task<PardakhtBankBusiness> MapAsync(string contextGuid, PardakhtBank source, PardakhtBankBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                        destination = null;
                    else
                    {
                        // A new business object already gets contextGuid through its constructor.
                        // The next line sets it again so that a reused destination is also tagged
                        // with the current context.
                        if (destination == null)
                            destination = new PardakhtBankBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        destination.Number = source.Number;
                        destination.Price = source.Price;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.DecimalGuid = source.DecimalGuid;
                        destination.MasterGuid = source.MasterGuid;

                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            public Task<List<PardakhtBank>> MapListAsync(string contextGuid, IEnumerable<PardakhtBankBusiness> source, List<PardakhtBank> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Delegates the whole list to MapperUtilities.MapListAsync with this instance as
                // the item mapper; the argument order there puts source before contextGuid.
                return MapperUtilities.MapListAsync(source,contextGuid,this,destination,tranName);
            }
            public Task<List<PardakhtBankBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtBank> source, List<PardakhtBankBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
