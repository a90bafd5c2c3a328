/*
 * Stores RasGiriDet detail rows that belong to a master record identified by MasterGuid, and
 * converts them to and from RasGiriDetBusiness through the nested mapper, which serves as both
 * MapFromDatabase and MapToDatabase. Reads fetch every detail of a master, map it, and dispose the
 * context when no tranName is given. Removal only marks the matching rows as deleted on the
 * transaction's context and calls no SaveChanges, so the deletion takes effect when that context
 * is saved elsewhere. Removal errors are logged and returned inside ReturnedSaveFuncInfo rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repository
{
    internal class RasGiriDetPersistanceRepository :PersistenceRepository<RasGiriDetBusiness, RasGiriDet>, IRasGiriDetRepository
    {
        #region Properties

        /// <summary>
        /// One instance handles both mapping directions. Dispose sets it to null, and after that
        /// MapFromDatabase and MapToDatabase both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Guards Dispose, so repeated calls return without disposing the base again or clearing
        /// the mapper twice.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override IItemAsyncMapper<RasGiriDet, RasGiriDetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<RasGiriDetBusiness, RasGiriDet> MapToDatabase => Mapper;

        #endregion

        #region Constructor

        public RasGiriDetPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region Get Functions

        /// <summary>
        /// Returns every detail whose MasterGuid matches. A master with no details gives an empty
        /// query result, which is still passed to the mapper.
        /// </summary>
        public async Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    // The MasterGuid filter is translated to SQL, and the token can cancel only
                    // this query.
                    var result = await context.RasGiriDet.Where(x => x.MasterGuid == masterGuid).ToListAsync(token).ConfigureAwait(false);

                    return await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion

        #region Delete Functions

        /// <summary>
        /// This overload accepts a retry count but ignores it and forwards to the version below.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName) => RemoveAllByMasterGuidAsync(masterGuid, token, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            // A tranName is required because the removals are only tracked on the transaction's
            // context. An empty or null name throws before any lock, context or logging work
            // begins.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {

                    var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The matching rows are loaded synchronously with ToList and then marked as
                    // Deleted. If no rows match, the context is left unchanged.
                    context.RasGiriDet?.RemoveRange(context.RasGiriDet.Where(w => w.MasterGuid == masterGuid).ToList());
                   
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                }

                // On success, ret carries no added values.
                return ret;
            }
        }

        #endregion

        #region Dispose

        public override void Dispose()
        {
	        try
	        {
	            if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and swallowed, and IsDisposed stays true
                // even if the base dispose failed.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Mapper

        /// <summary>
        /// Implements both directions of IItemAsyncMapper. Each single-item mapping runs
        /// synchronously and wraps its result in an already completed task.
        /// </summary>
        class mapper :
            IItemAsyncMapper<RasGiriDetBusiness, RasGiriDet>,
            IItemAsyncMapper<RasGiriDet, RasGiriDetBusiness>
        {
            #region To Database

            public Task<RasGiriDet> MapAsync(string contextGuid, RasGiriDetBusiness source, RasGiriDet destination = default(RasGiriDet), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields null even when the caller supplied a destination.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // When the caller passes a destination, that object is filled and returned
                        // instead of a new one.
                        if (destination == null)
                        {
                            destination = new RasGiriDet();
                        }

                        // Copies Guid and MasterGuid along with the values, so the entity keeps
                        // the same identity and master link as the business object.
                        destination.Guid = source.Guid;
                        destination.DateM = source.DateM;
                        destination.Price = source.Price;
                        destination.Enheraf = source.Enheraf;
                        destination.Description = source.Description;
                        destination.Modified = source.Modified;
                        destination.MasterGuid = source.MasterGuid;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            #endregion

            #region From Database

            public Task<RasGiriDetBusiness> MapAsync(string contextGuid, RasGiriDet source, RasGiriDetBusiness destination = null, string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields null even when the caller supplied a destination.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                        {
                            // A new business object is created with the current contextGuid.
                            destination = new RasGiriDetBusiness(contextGuid);
                        }

                        // Set even when the caller supplied the destination, so a reused business
                        // object takes on this call's contextGuid.
                        destination.ContextGuid = contextGuid;
                        // Copies the fields one by one; any field not listed here keeps its
                        // default or its earlier value on a reused destination.
                        destination.Guid = source.Guid;
                        destination.DateM = source.DateM;
                        destination.Price = source.Price;
                        destination.Description = source.Description;
                        destination.Modified = source.Modified;
                        destination.MasterGuid = source.MasterGuid;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            #endregion

            #region ToDatabaseList

            public Task<List<RasGiriDet>> MapListAsync(
                string contextGuid,
                IEnumerable<RasGiriDetBusiness> source,
                List<RasGiriDet> destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                // Both list mappings hand off to the shared list extension. The
                // cancellation token is not passed on.
                return
                    source.MapListAsync(contextGuid,
                        this,
                        destination,
                        tranName);
            }

            #endregion

            #region FromDatabaseList

            public Task<List<RasGiriDetBusiness>> MapListAsync(
                string contextGuid,
                IEnumerable<RasGiriDet> source,
                List<RasGiriDetBusiness> destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                // Passes this mapper to the extension, so each element goes through the From
                // Database MapAsync above, and a null element comes back as null.
                return
                    source.MapListAsync(contextGuid,
                        this,
                        destination,
                        tranName);
            } 
            #endregion
        }

        #endregion

    }
}  
