/*
 * Loads a single Tafsil row, matched by code or by name, as a business object for the caller. Each
 * overload asks dbContext for a context under the given transaction name and wraps the query in a
 * JaegerMonitor. The query projects the row into a new business object marked NotChanged and
 * stamped with this repository's ContextGuid. Two specific error messages are converted into
 * cancellations, and any other failure is logged and rethrown. The context is disposed only when
 * no transaction name was passed.
 */
using System;
using System.Linq;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using JallaLio.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using System.Threading.Tasks;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        /// <summary>
        /// Returns the first Tafsil whose Code equals tafsilCode, or null when none matches.
        /// </summary>
        public virtual async Task<TafsilBusiness> GetAsync(long tafsilCode, CancellationToken token, string tranName = null)
        {
            // Checking the token before asking for a context means a call that is already
            // cancelled never obtains one.
            token.ThrowIfCancellationRequested();
            // The value 1000 * 60 (60000) is passed both here and to the monitor. When tranName is
            // set, the context belongs to that named transaction, which is why the finally block
            // leaves it open.
            var ctx = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName, 1000 * 60, "GetAsync").ConfigureAwait(false));
            #region JaegerMonitor

            // Because of the using declaration, the monitor is disposed when the method exits,
            // after the finally block has run.
            using var jmt = new JaegerMonitor("GetAsync", "TafsilPersistenceRepositoryBase.cs", 1000 * 60);


            #endregion

            try
            {
                // Account is not a column copied from the row. It is the sum of the Account values
                // of the row's related Accounts, computed inside the query. If fields are added to
                // Tafsil, keep this field list in step with the one in the name overload.
                var result = await ctx.Tafsil.Where(p => p.Code == tafsilCode).
                           Select(u => new TafsilBusinessWithEmptyConstructor
                           {
                               ContextGuid = ContextGuid,
                               ChangeStatus = EntityChangeSt.NotChanged,
                               Status = u.Status,
                               Guid = u.Guid,
                               DeliveryMessage = u.DeliveryMessage,
                               DeliveryShortMessage = u.DeliveryShortMessage,
                               Code = u.Code,
                               DateM = u.DateM,
                               DeliveryDate = u.DeliveryDate,
                               DeliveryId = u.DeliveryId,
                               Description = u.Description,
                               HType = u.HType,
                               HostRefrenced = u.HostRefrenced,
                               Modified = u.Modified,
                               Name = u.Name,
                               SerializedData = u.SerializedData,
                               ServerStatus = u.ServerStatus,
                               System = u.System,
                               TafsilGroupGuid = u.TafsilGroupGuid,
                               Account = u.Accounts.Sum(q => q.Account),
                               IsSpecial = u.IsSpecial,
                               Version = u.Version,
                           }).FirstOrDefaultAsync(token).ConfigureAwait(false);



                // This is null when no row has the requested code.
                return result;


            }
            catch (OperationCanceledException)
            {
                // A genuine cancellation is rethrown unchanged, so the general handler below
                // neither logs it nor replaces it.
                throw;
            }
            catch (Exception ex)
            {

                // These two provider messages are treated as cancellations. They become a new
                // OperationCanceledException that is not logged, and the original exception's
                // details are dropped.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                // Any other failure is written to the error log and then rethrown with its
                // original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here. A named
                // transaction's context stays open for later calls that share it.
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Looks up a Tafsil by exact Name. If several rows share that name, no ordering is
        /// applied, so which one is returned is not fixed.
        /// </summary>
        public virtual async Task<TafsilBusiness> GetAsync(string name, CancellationToken token, string tranName = null)
        {
            var ctx = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName, 1000 * 60, "GetAsync").ConfigureAwait(false));
            #region JaegerMonitor

            using var jmt = new JaegerMonitor("GetAsync", "TafsilPersistenceRepositoryBase.cs", 1000 * 60);


            #endregion

            try
            {
                // The projection is identical to the one in the code overload, and the result is
                // null when no name matches.
                var result = await ctx.Tafsil.Where(p => p.Name == name).
                        Select(u => new TafsilBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = EntityChangeSt.NotChanged,
                            Status = u.Status,
                            Guid = u.Guid,
                            DeliveryMessage = u.DeliveryMessage,
                            DeliveryShortMessage = u.DeliveryShortMessage,
                            Code = u.Code,
                            DateM = u.DateM,
                            DeliveryDate = u.DeliveryDate,
                            DeliveryId = u.DeliveryId,
                            Description = u.Description,
                            HType = u.HType,
                            HostRefrenced = u.HostRefrenced,
                            Modified = u.Modified,
                            Name = u.Name,
                            SerializedData = u.SerializedData,
                            ServerStatus = u.ServerStatus,
                            System = u.System,
                            TafsilGroupGuid = u.TafsilGroupGuid,
                            Account = u.Accounts.Sum(q => q.Account),
                            IsSpecial = u.IsSpecial,
                            Version = u.Version,
                        }).FirstOrDefaultAsync();

                return result;

            }
            catch (OperationCanceledException)
            {
                #region JaegerMonitorCancel

                // Marks the monitor as cancelled before it is disposed at method exit, so the
                // trace records the cancellation.
                if (jmt != null) jmt.IsCanceled = true;

                #endregion
                throw;
            }
            catch (Exception ex)
            {

                // The same two messages are mapped to cancellation here as in the code overload.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // As in the code overload, a context is disposed only when no transaction name was
                // supplied.
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
