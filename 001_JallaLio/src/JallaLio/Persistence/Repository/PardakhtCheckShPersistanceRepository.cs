/*
 * Reads and writes PardakhtCheckSh rows through the accounting model context and converts them to
 * and from PardakhtCheckShBusiness objects. Each query method obtains a context from the shared
 * ContextHolder under the given transaction name, runs inside a tracing monitor and maps results
 * through the private mapper. The context is disposed only when no transaction name was given.
 * Failures other than cancellation are logged and come back as a null result instead of an
 * exception. Report updates go to a separate cheque report helper that receives the same context
 * holder.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repository
{
    internal class PardakhtCheckShPersistanceRepository : PersistenceMasterRepository<PardakhtCheckShBusiness, PardakhtCheckSh>, IPardakhtCheckShRepository
    {
        /// <summary>
        /// Shared by MapFromDatabase and MapToDatabase. Dispose sets it to null, so mapping through
        /// this repository after disposal yields null mappers.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Both the connection string and the context holder are passed on to the master repository
        /// base.
        /// </summary>
        public PardakhtCheckShPersistanceRepository(string connectionString, ContextHolder db) : base(connectionString, db)
        {
        }

        /// <summary>
        /// Returns the rows whose Guid equals guid and whose Number equals number; both conditions
        /// must hold, so a matching Guid with a different Number yields no row. ToList materializes
        /// the query before mapping, while the context is still open.
        /// </summary>
        public async Task<List<PardakhtCheckShBusiness>> GetAllAsync(Guid guid, string number, string tranName)
        {
            // Context acquisition and the cast sit outside the try, so a failure here propagates
            // to the caller unlogged and skips the finally block. That includes a context that is
            // not an Acc_ModelContext.
            BaseModelContext b = await dbContext.GetContextAsync(tranName, nameof(GetAllAsync));
            Acc_ModelContext context = (Acc_ModelContext)b;
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                var list = context.PardakhtCheckSh?.Where(x => x.Guid == guid && x.Number == number)?.ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, list);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {

                // Only calls without a transaction name dispose the context. A context fetched
                // under a transaction name is left open.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

        }

             
        /// <summary>
        /// Loads every PardakhtCheckSh row with ToList and maps the whole list in one call.
        /// </summary>
        public async Task<List<PardakhtCheckShBusiness>> GetAllAsync(string search, CancellationToken token, short? Status, string tranName)
        {
            BaseModelContext b = await dbContext.GetContextAsync(tranName, nameof(GetAllAsync));
            Acc_ModelContext context = (Acc_ModelContext)b;
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                var a = await MapFromDatabase.MapListAsync(ContextGuid, context.PardakhtCheckSh?.ToList());
                return a;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {

                // Same ownership rule as the other queries: the context is disposed here only for
                // standalone calls without a transaction name.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

        }

        /// <summary>
        /// Takes the first row with the given Guid. When none exists, FirstOrDefault gives null and
        /// the mapper returns null for it, so a missing row and a logged failure both come back as
        /// null.
        /// </summary>
        public async Task<PardakhtCheckShBusiness> GetAsync(Guid guid, string tranName)
        {
            BaseModelContext b = await dbContext.GetContextAsync(tranName, nameof(GetAsync));
            Acc_ModelContext context = (Acc_ModelContext)b;
            using var monitor = new JaegerMonitor(nameof(GetAsync));
            try
            {
                var a = context.PardakhtCheckSh?.FirstOrDefault(x => x.Guid == guid);
                return await MapFromDatabase.MapAsync(ContextGuid, a);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {

                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeat calls return at once through IsDisposed, and an exception during teardown is
        /// logged, not rethrown.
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
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh> MapToDatabase => Mapper;

        /// <summary>
        /// Updates the report data for the given cheque by passing this repository's context
        /// holder, the cheque guid, the token and the optional transaction name to
        /// ChequeShReport.UpdateAsync.
        /// </summary>
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateReportAsync(System.Guid chequeGuid, System.Threading.CancellationToken token, string tranName = null) =>
            JallaLio.Persistence.Repositories.Accounting.Cheque.ChequeShReport.UpdateAsync(dbContext, chequeGuid, token, tranName);

        /// <summary>
        /// Stateless copier for both directions; one instance answers both mapping properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh>, IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness>
        {
            /// <summary>
            /// Entity direction. A null source returns null, and a null destination creates a new
            /// PardakhtCheckSh; otherwise the supplied entity is overwritten in place. An
            /// assignment that throws is logged, and the partly filled destination is returned.
            /// </summary>
            public async Task<PardakhtCheckSh> MapAsync(string contextGuid, PardakhtCheckShBusiness source, PardakhtCheckSh destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new PardakhtCheckSh();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSaresid = source.DateSaresid;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.BankTafsilGuid = source.BankTafsilGuid;
                    destination.BankMoeinGuid = source.BankMoeinGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.Aval2re = source.Aval2re;
                    destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                    destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                    destination.ShortDescription = source.ShortDescription;
                    destination.ServerStatus = source.ServerStatus;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Business direction, with the same null and error rules. ContextGuid is set even on a
            /// supplied destination, so the object follows the current context.
            /// </summary>
            public async Task<PardakhtCheckShBusiness> MapAsync(string contextGuid, PardakhtCheckSh source, PardakhtCheckShBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new PardakhtCheckShBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSaresid = source.DateSaresid;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.BankTafsilGuid = source.BankTafsilGuid;
                    destination.BankMoeinGuid = source.BankMoeinGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.Aval2re = source.Aval2re;
                    destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                    destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                    destination.ServerStatus = source.ServerStatus;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// List forms delegate to MapperUtilities, passing this mapper together with the
            /// context guid and transaction name.
            /// </summary>
            public Task<List<PardakhtCheckSh>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckShBusiness> source, List<PardakhtCheckSh> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<PardakhtCheckShBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckSh> source, List<PardakhtCheckShBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
