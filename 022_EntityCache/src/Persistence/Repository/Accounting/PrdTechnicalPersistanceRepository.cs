/*
 * Reads, maps and deletes PrdTechnical rows in SQLite through the async connection held by the
 * base repository, converting them to and from PrdTechnicalBusiness objects. Queries select by
 * technical type, by product Guid, or by Guid plus type, and hand their rows to the nested mapper,
 * which copies the same seven fields in either direction. The list queries log any failure and
 * return null instead of throwing, while GetAsync lets failures reach its caller.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    class PrdTechnicalPersistanceRepository : PersistenceRepository<PrdTechnicalBusiness, PrdTechnical>, IPrdTechnicalRepository
    {
        /// <summary>
        /// HasStatus and HasModified report true to the base repository because PrdTechnical rows
        /// carry Status and Modified values, which the mapper copies both ways.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        private PrTechPersistenceMapper Mapper { get; set; } = new PrTechPersistenceMapper();

        public PrdTechnicalPersistanceRepository(SQLiteAsyncConnection asyncConnectio, WebContextHolder context) : base(asyncConnectio, context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }



        }

        /// <summary>
        /// Returns every row of the given technical type, optionally narrowed to one status; a null
        /// result means the query or the mapping threw and the error was logged.
        /// </summary>
        public async Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(short technicalType, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The monitor is labelled with the business type name and is disposed when the using
            // block ends, after the awaited query and mapping have finished.
            using (JaegerMonitor monitor = new JaegerMonitor($"PersistenceRepository.GetAllAsync_{typeof(PrdTechnicalBusiness)}"))
            {
                try
                {
                    // Conditions stack. For technicalType 2 and status true the query holds both
                    // Where clauses, while status null leaves only the type filter, so rows of any
                    // status come back.
                    AsyncTableQuery<PrdTechnical> sq = AsyncConnection.Table<PrdTechnical>().Where(q => q.TechnicalType == technicalType);
                    if (status != null)
                    {
                        sq = sq.Where(q => q.Status == status);
                    }
                    // Rows are loaded with ToListAsync before mapping, and the mapper turns each
                    // one into a PrdTechnicalBusiness tagged with this repository's ContextGuid.
                    return await MapFromDatabase.MapListAsync(ContextGuid, await sq.ToListAsync());
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is rethrown here so the general catch below does not
                    // log it and turn it into a null result.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Same flow as the technical-type overload, but it selects every row that belongs to one
        /// product Guid.
        /// </summary>
        public async Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(Guid prdGuid, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            using (JaegerMonitor monitor = new JaegerMonitor($"PersistenceRepository.GetAllAsync_{typeof(PrdTechnicalBusiness)}"))
            {
                try
                {
                    AsyncTableQuery<PrdTechnical> sq = AsyncConnection.Table<PrdTechnical>().Where(q => q.ProductGuid == prdGuid);
                    if (status != null)
                    {
                        sq = sq.Where(q => q.Status == status);
                    }

                    return await MapFromDatabase.MapListAsync(ContextGuid, await sq.ToListAsync());
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose runs its body once. IsDisposed is set before the base is disposed, so a second
        /// call returns at once, and any exception is logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;

                // With Mapper null, MapFromDatabase and MapToDatabase also return null from this
                // point on.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override IItemAsyncMapper<PrdTechnical, PrdTechnicalBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnical> MapToDatabase => Mapper;

        private class PrTechPersistenceMapper : IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnical>, IItemAsyncMapper<PrdTechnical, PrdTechnicalBusiness>
        {
            /// <summary>
            /// Fills the destination if one is passed, or a new PrdTechnical otherwise, and a null
            /// source yields null. If a copy throws, the error is logged and the partly filled
            /// destination is still returned.
            /// </summary>
            public async Task<PrdTechnical> MapAsync(string contextGuid, PrdTechnicalBusiness source, PrdTechnical destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new PrdTechnical();
                    }

                    destination.Code = source.Code;

                    destination.Name = source.Name;

                    destination.TechnicalType = source.TechnicalType;

                    destination.ProductGuid = source.ProductGuid;

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;

                    destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Mirrors the other direction and also stamps the caller's contextGuid on the business
            /// object, through the constructor for a new object and by assignment for a reused one.
            /// </summary>
            public async Task<PrdTechnicalBusiness> MapAsync(string contextGuid, PrdTechnical source, PrdTechnicalBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new PrdTechnicalBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;

                    destination.Code = source.Code;

                    destination.Name = source.Name;

                    destination.TechnicalType = source.TechnicalType;

                    destination.ProductGuid = source.ProductGuid;

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;

                    destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public Task<List<PrdTechnical>> MapListAsync(string contextGuid, IEnumerable<PrdTechnicalBusiness> source, List<PrdTechnical> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The list form hands the whole sequence to the MapListAsync extension, with this
                // mapper as the converter for each item.
                return source.MapListAsync<PrdTechnicalBusiness, PrdTechnical>(contextGuid, this, destination, tranName);
            }

            public Task<List<PrdTechnicalBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdTechnical> source, List<PrdTechnicalBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync<PrdTechnical, PrdTechnicalBusiness>(contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(Guid prdGuid, bool? status, CancellationToken token, string tranName = null) => GetAllAsync(prdGuid, status, tranName);
        public Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(short technicalType, bool? status, CancellationToken token, string tranName = null) => GetAllAsync(technicalType, status, tranName);
        /// <summary>
        /// Finds the first row that matches both the Guid and the technical type. No match returns
        /// null without calling the mapper, and because there is no try block here, database errors
        /// reach the caller.
        /// </summary>
        public async Task<PrdTechnicalBusiness> GetAsync(Guid guid, short technicalType, CancellationToken token, string tranName)
        {
            var row = await AsyncConnection.Table<PrdTechnical>().FirstOrDefaultAsync(q => q.Guid == guid && q.TechnicalType == technicalType);
            return row == null ? null : await Mapper.MapAsync(ContextGuid, row, null, tranName, token);
        }
        /// <summary>
        /// Deletes every PrdTechnical row for the product in one statement. Success returns an
        /// empty ReturnedSaveFuncInfo, and failure returns one built from the logged exception
        /// instead of throwing.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveByProductGuidAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            try
            {
                await AsyncConnection.Table<PrdTechnical>().DeleteAsync(q => q.ProductGuid == prdGuid);
                return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo(ex);
            }
        }

    }


}
