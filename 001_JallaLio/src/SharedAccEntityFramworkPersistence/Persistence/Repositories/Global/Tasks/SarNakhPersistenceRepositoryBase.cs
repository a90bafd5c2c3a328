/*
 * Stores and loads SarNakh records through Entity Framework, and keeps two child repositories, for
 * locations and for numbers, in step with each parent record. A nested mapper converts in both
 * directions between the business object and the database entity. Saving writes the parent row,
 * deletes every stored child row for that Guid, then writes the item's current child lists;
 * loading finds the parent by Guid, maps it, then lets each child repository fill the mapped
 * object. Each query gets a context by transaction name, and when no name is given the method
 * disposes that context itself. Failures whose message shows a cancellation or a closed connection
 * become OperationCanceledException; other failures are logged and rethrown, except in SaveAsync,
 * which returns them in its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tasks;
using EntityCache.Core.Repository.Global.Tasks;
using Microsoft.EntityFrameworkCore;
using Model = SharedAccEntityFramworkPersistence.Entities.Global.Tasks;
using Filter = PacketParser.Filters.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using ReportBusiness = EntityCache.Business.Global.Tasks.SarNakh.SarNakhReportBusiness;
using PacketParser;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks
{
    internal abstract class SarNakhPersistenceRepositoryBase : PersistenceRepository<SarNakhBusiness, Model.SarNakh>, ISarNakhRepository
    {
        /// <summary>
        /// Both child repositories use the ContextHolder passed to the constructor, and Dispose
        /// disposes them and sets them to null.
        /// </summary>
        private SarNakhLocationPersistenceRepository _sarNakhLocation;
        private SarNakhNumbersPersistenceRepository _sarNakhNumbers;


        /// <summary>
        /// Set on the first Dispose call, so any later call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both return true; the mapper copies Status, StatusId and Modified in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;


        #region Mapper

        public override IItemMapper<Model.SarNakh, SarNakhBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// One mapper instance serves both directions. Dispose sets it to null, so after disposal
        /// these properties return null.
        /// </summary>
        public override IItemAsyncMapper<Model.SarNakh, SarNakhBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SarNakhBusiness, Model.SarNakh> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Maps synchronously and returns completed tasks; the list overloads pass this instance to
        /// a MapListAsync extension.
        /// </summary>
        private class mapper : IItemAsyncMapper<SarNakhBusiness, Model.SarNakh>, IItemAsyncMapper<Model.SarNakh, SarNakhBusiness>
        {
            /// <summary>
            /// Business to entity: a null source gives a null result. Otherwise it fills the given
            /// destination, or a new entity, field by field and stores MetaData as a JSON string.
            /// The context Guid is not copied to the entity.
            /// </summary>
            public Task<Model.SarNakh> MapAsync(string contextGuid, SarNakhBusiness source, Model.SarNakh destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor("MapAsync"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new Model.SarNakh();

                        destination.Guid = source.Guid;
                        destination.Company = source.Company;
                        destination.FullName = source.FullName;
                        destination.CashierGuid = source.CashierGuid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.StatusId = source.StatusId;
                        destination.Description = source.Description;
                        destination.CreationDate = source.CreationDate;

                        destination.MetaData = Json.ToStringJson(source.MetaData);

                        destination.IntroductionGuid = source.IntroductionGuid;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // A cancellation or closed connection can surface as another exception
                        // type. Matching these two messages turns such errors into
                        // OperationCanceledException, which is not logged. Any other error is
                        // logged and rethrown unchanged.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Entity to business: ContextGuid is set even when an existing destination is passed
            /// in, and the JSON in MetaData is parsed back into SarNakhMetaData.
            /// </summary>
            public Task<SarNakhBusiness> MapAsync(string contextGuid, Model.SarNakh source, SarNakhBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor("MapAsync"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new SarNakhBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Company = source.Company;
                        destination.FullName = source.FullName;
                        destination.CashierGuid = source.CashierGuid;
                        destination.Status = source.Status;
                        destination.Modified = source.Modified;
                        destination.StatusId = source.StatusId;
                        destination.Description = source.Description;
                        destination.CreationDate = source.CreationDate;
                        destination.MetaData = Json.FromJson<SarNakhMetaData>(source.MetaData);
                        // Each object mapped here leaves marked EntityChangeSt.New, including one
                        // passed in as destination.
                        destination.ChangeStatus = EntityChangeSt.New;

                        destination.IntroductionGuid = source.IntroductionGuid;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            public Task<List<Model.SarNakh>> MapListAsync(string contextGuid, IEnumerable<SarNakhBusiness> source,
                List<Model.SarNakh> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<SarNakhBusiness>> MapListAsync(string contextGuid, IEnumerable<Model.SarNakh> source,
                List<SarNakhBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }


        }

        #endregion


        /// <summary>
        /// Both child repositories are built on the same ContextHolder. A failure here is logged
        /// and not thrown, so a field that was not yet assigned stays null.
        /// </summary>
        public SarNakhPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
            try
            {
                _sarNakhLocation = new SarNakhLocationPersistenceRepository(db);
                _sarNakhNumbers = new SarNakhNumbersPersistenceRepository(db);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// The flag is set before any release, so a second call returns at once. Children are
        /// disposed before the base repository. Errors are logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;

                Mapper = null;

                _sarNakhLocation?.Dispose();
                _sarNakhLocation = null;

                _sarNakhNumbers?.Dispose();
                _sarNakhNumbers = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        public virtual Task<IEnumerable<ReportBusiness>> GetAllAsync(EntityCache.Business.Global.Tasks.SarNakh.SarNakhFilter filter,
            CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Returns each distinct non-empty State value from all SarNakhLocations rows. For example,
        /// rows with "A", "A", "" and null give ["A"].
        /// </summary>
        public async Task<List<string>> GetStateListAsync(CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

            try
            {
                return await context.SarNakhLocations.Select(q => q.State).Distinct().Where(q => !string.IsNullOrEmpty(q)).ToListAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context obtained without a transaction name belongs to this call and is
                // disposed here. A named one stays open for the rest of that transaction.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same as GetStateListAsync, but over the City column.
        /// </summary>
        public async Task<List<string>> GetCityListAsync(CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

            try
            {
                return await context.SarNakhLocations.Select(q => q.City).Distinct().Where(q => !string.IsNullOrEmpty(q)).ToListAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Needs a transaction name and throws ArgumentNullException when it is null or empty. It
        /// issues several writes against the named context and does not dispose that context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(SarNakhBusiness item, short tryCount,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            ReturnedSaveFuncInfo returnObj = new ReturnedSaveFuncInfo();

            try
            {
                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                // The Guid is assigned before mapping, so the row written and the child removals
                // below use the same key.
                if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();

                var modelItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                // Inserts or updates the row keyed by Guid. On error it returns before any child
                // rows are touched.
                returnObj.AddReturnedValue(await context.AddOrUpdateAsync(modelItem, modelItem.Guid).ConfigureAwait(false));
                if (returnObj.HasError) return returnObj;


                // Children are replaced, not merged: with three stored locations and two in the
                // item, all three are deleted and the two are inserted. Both removals run before
                // their errors are checked.
                returnObj.AddReturnedValue(await _sarNakhLocation.RemoveRangeAsync(item.Guid, token, tranName).ConfigureAwait(false));
                returnObj.AddReturnedValue(await _sarNakhNumbers.RemoveRangeAsync(item.Guid, token, tranName).ConfigureAwait(false));
                if (returnObj.HasError) return returnObj;

                // A null or empty list leaves no rows of that kind once the removal above has run.
                // Errors from the two SaveRangeAsync calls are collected in returnObj without a
                // stop between them.
                if (item?.LocationList?.Any() == true)
                {
                    returnObj.AddReturnedValue(await _sarNakhLocation.SaveRangeAsync(item.LocationList, tryCount, token, tranName).ConfigureAwait(false));
                }

                if (item?.NumbersList?.Any() == true)
                {
                    returnObj.AddReturnedValue(await _sarNakhNumbers.SaveRangeAsync(item.NumbersList, tryCount, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception exp)
            {
                // Every exception, cancellation included, is logged and recorded in the result
                // instead of thrown, so callers must check HasError.
                WebErrorLog.Instance.StartLog(exp);
                returnObj.AddReturnedValue(exp, "");
            }
            return returnObj;
        }

        /// <summary>
        /// Looks up the primary key and returns null when no row matches. Otherwise the mapped
        /// object is handed to each child repository before it is returned.
        /// </summary>
        public override async Task<SarNakhBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

            try
            {
                var temp = await context.SarNakhs.FindAsync(new object[] { guid }).ConfigureAwait(false);
                if (temp == null)
                    return null;

                var mappedData = await MapFromDatabase.MapAsync(ContextGuid, temp, tranName: tranName, token: token).ConfigureAwait(false);


                // The child repositories fill mappedData in place, so the returned object carries
                // its locations and numbers.
                await _sarNakhLocation.GetAllAsync(mappedData, token, tranName).ConfigureAwait(false);
                await _sarNakhNumbers.GetAllAsync(mappedData, token, tranName).ConfigureAwait(false);
               
                return mappedData;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes only a context that was obtained without a transaction name, as in the
                // list queries above.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
