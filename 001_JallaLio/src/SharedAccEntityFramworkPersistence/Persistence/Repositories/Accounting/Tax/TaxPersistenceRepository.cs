/*
 * Stores tax records through an Entity Framework context and converts between stored rows and
 * business objects. A private mapper copies fields between TaxClass rows, TaxBusiness objects and
 * the smaller TaxReportBusiness, and one instance of it serves as the repository's database,
 * business and report mapper. Each read gets a context for the given transaction name and disposes
 * it afterwards only when no name was given, while saving requires a name. Saving writes the
 * header row, deletes its detail rows, then writes the new details through a
 * TaxDetailPersistenceRepository built on the same context holder; loading by id fills details
 * through that same repository.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Tax;
using EntityCache.Business.Accounting.Tax;
using EntityCache.Business.Core;
using EntityCache.Core.Repository.Accounting.Tax;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Tax
{
    internal class TaxPersistenceRepository : PersistenceSyncRepository<TaxBusiness, TaxClass>, ITaxRepository
    {
        /// <summary>
        /// Implements all three mapping directions on one stateless object, so the repository needs
        /// only a single instance for every mapper property.
        /// </summary>
        private class mapper : IItemAsyncMapper<TaxBusiness, TaxClass>, IItemAsyncMapper<TaxClass, TaxBusiness>, IItemAsyncMapper<TaxClass, TaxReportBusiness>
        {
            public Task<TaxClass> MapAsync(string contextGuid, TaxBusiness source
                                        , TaxClass destination = null
                                        , string tranName = "", CancellationToken token = default)
            {

                try
                {

                    // A null source gives a completed task holding null, even when a destination
                    // was passed in; that destination is dropped, not cleared.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When the caller passes an existing row, its fields are overwritten in place
                    // and that same object is returned; otherwise a new row is created.
                    if (destination == null)
                        destination = new TaxClass();

                    // Only header fields are copied; the business object's DetailList is not
                    // carried here, because SaveAsync writes details separately through _detRep.
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Slug = source.Slug;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;


                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown untouched so it never reaches the error log.
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains either of these exact, case-sensitive
                    // texts becomes a cancellation without logging; any other exception is logged
                    // and then rethrown with its original stack.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }



            public Task<TaxBusiness> MapAsync(string contextGuid, TaxClass source
                                        , TaxBusiness destination = null
                                        , string tranName = "", CancellationToken token = default)
            {

                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new TaxBusiness(contextGuid);

                    // ContextGuid is set even on a passed-in destination, so a reused object is
                    // rebound to the caller's context and not left on its old one.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Slug = source.Slug;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;


                    // A freshly loaded object is marked unchanged, so nothing on it counts as an
                    // edit until the caller modifies it.
                    destination.ChangeStatus = EntityChangeSt.None;

                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// The report form carries only Guid, Name, Slug, Modified and Status; the server and
            /// delivery fields are not copied, so a passed-in destination keeps whatever values it
            /// had for other members.
            /// </summary>
            public Task<TaxReportBusiness> MapAsync(string contextGuid, TaxClass source
                                        , TaxReportBusiness destination = null
                                        , string tranName = "", CancellationToken token = default)
            {

                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new TaxReportBusiness();

                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Slug = source.Slug;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;


                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }


            /// <summary>
            /// List mapping hands each item back to this mapper through MapperUtilities; the
            /// cancellation token is not forwarded.
            /// </summary>
            public Task<List<TaxClass>> MapListAsync(string contextGuid, IEnumerable<TaxBusiness> source
                                    , List<TaxClass> destination = null
                                    , string tranName = "", CancellationToken token = default) =>

                 MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<TaxBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxClass> source
                                        , List<TaxBusiness> destination = null
                                        , string tranName = "", CancellationToken token = default) =>

                 MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<TaxReportBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxClass> source
                                        , List<TaxReportBusiness> destination = null
                                        , string tranName = "", CancellationToken token = default) =>

                 MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Settable so Dispose can clear it; after disposal, MapFromDatabase, MapToDatabase and
        /// MapToReport all return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<TaxClass, TaxBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<TaxBusiness, TaxClass> MapToDatabase => Mapper;

        public IItemAsyncMapper<TaxClass, TaxReportBusiness> MapToReport => Mapper;

        /// <summary>
        /// Both flags are overridden to true for the base class to read.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        TaxDetailPersistenceRepository _detRep;
        /// <summary>
        /// The detail repository is built on the same ContextHolder, so a transaction name used
        /// here resolves to the same context when passed to it.
        /// </summary>
        public TaxPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRep = new TaxDetailPersistenceRepository(db);

        }

        bool _isDisposed;
        /// <summary>
        /// The _isDisposed flag makes a second call return at once; any exception raised while
        /// disposing is logged and swallowed, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                Mapper = null;

                _detRep?.Dispose();
                _detRep = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }



        /// <summary>
        /// A null status returns every tax row; true or false keeps only rows whose Status matches,
        /// e.g. false yields only inactive rows. The query is handed to the list mapper unexecuted
        /// and is enumerated there, which finishes before the finally block disposes the context.
        /// </summary>
        public async Task<IEnumerable<TaxReportBusiness>> GetAllReportAsync(bool? status, CancellationToken token, string tranName = "")
        {

            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                IQueryable<TaxClass> qry = dbCtx.Tax;

                if (status.HasValue) qry = qry?.Where(q => q.Status == status.Value);


                return await MapToReport.MapListAsync(ContextGuid, qry, null, tranName, token).ConfigureAwait(false);



            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context obtained under a transaction name stays open so the owner of that
                // transaction can go on using or committing it; only an unnamed, one-off context
                // is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }

        }

        /// <summary>
        /// An empty or null transaction name throws ArgumentNullException before any work, so the
        /// header and detail writes always share the caller's transaction and can be committed or
        /// rolled back together.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TaxBusiness item, CancellationToken token, string tranName = "")
        {

            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            ReturnedSaveFuncInfo retData = new ReturnedSaveFuncInfo();

            try
            {
                Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                var dbRow = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // Adds or updates the row keyed on its Guid; errors are collected in retData, and
                // any error stops the later detail steps.
                retData.AddReturnedValue(await dbCtx.AddOrUpdateAsync(dbRow, dbRow.Guid).ConfigureAwait(false));

                if (retData.HasError)
                    return retData;

                // Existing details are removed before the new list is written, so details are
                // replaced and never merged; an empty or null DetailList therefore leaves the tax
                // with no details at all.
                retData.AddReturnedValue(await _detRep.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));

                if (retData.HasError)
                    return retData;

                if (item?.DetailList?.Any() == true)
                    retData.AddReturnedValue(await _detRep.SaveAsync(item.DetailList, item.Guid, token, tranName).ConfigureAwait(false));

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike the read methods, a logged exception is also recorded in retData, but it
                // is then rethrown, so the caller gets the exception and not the returned info.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    retData.AddReturnedValue(ex);
                }
                throw;
            }

            return retData;
        }

        /// <summary>
        /// Looks up the row by primary key with FindAsync and returns null when absent; otherwise
        /// maps it and has _detRep load the details into that same object, ignoring the task's own
        /// result.
        /// </summary>
        public override async Task<TaxBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var dbRow = await dbCtx.Tax.FindAsync(guid).ConfigureAwait(false);
                if (dbRow == null) return null;

                var mappedData = await MapFromDatabase.MapAsync(ContextGuid, dbRow, null, tranName, token).ConfigureAwait(false);


                await _detRep.GetAllAsync(mappedData, token, tranName).ConfigureAwait(false);



                return mappedData;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }



        /// <summary>
        /// The name is normalised with FixString before comparison, and the first matching row is
        /// returned as a report object without details; with no OrderBy, which row comes first
        /// among duplicate names depends on the database.
        /// </summary>
        public async Task<TaxReportBusiness> GetAsync(string name, CancellationToken token, string tranName = "")
        {
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                TaxClass dbRow = await dbCtx.Tax.FirstOrDefaultAsync(q => q.Name == PacketParser.Text.FixString(name)).ConfigureAwait(false);
                if (dbRow == null) return null;

                return await MapToReport.MapAsync(ContextGuid, dbRow, null, tranName, token).ConfigureAwait(false);

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Works like the name lookup but matches on the normalised slug, again returning a report
        /// object or null when no row matches.
        /// </summary>
        public async Task<TaxReportBusiness> GetBySlugAsync(string slug, CancellationToken token, string tranName = "")
        {
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                TaxClass dbRow = await dbCtx.Tax.FirstOrDefaultAsync(q => q.Slug == PacketParser.Text.FixString(slug)).ConfigureAwait(false);
                if (dbRow == null) return null;

                return await MapToReport.MapAsync(ContextGuid, dbRow, null, tranName, token).ConfigureAwait(false);

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }


    }
}
