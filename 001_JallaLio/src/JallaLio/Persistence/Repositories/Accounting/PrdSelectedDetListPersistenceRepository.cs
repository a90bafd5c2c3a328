/*
 * Stores product-selection detail rows by pairing the base master repository with a private mapper
 * that converts between the PrdSelectedDetListBusiness object and the Prd_SelectedDetails database
 * row, in both directions. The same mapper instance is exposed as both MapFromDatabase and
 * MapToDatabase. Single-item mapping copies Guid, Modified, the product guid, MasterGuid and
 * Description, and list mapping is handed to MapperUtilities. Dispose clears the mapper before
 * calling the base Dispose.
 */
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdSelectedDetListPersistenceRepository : PersistenceMasterRepository<PrdSelectedDetListBusiness, Prd_SelectedDetails>, IPrdSelectedDetListRepository
    {
        /// <summary>
        /// Both properties return the same Mapper object, and after Dispose they return null
        /// because Dispose clears it.
        /// </summary>
        public override IItemAsyncMapper<Prd_SelectedDetails, PrdSelectedDetListBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<PrdSelectedDetListBusiness, Prd_SelectedDetails> MapToDatabase { get { return Mapper; } }
        /// <summary>
        /// Set before base.Dispose runs, so a repeated Dispose returns early even if the first
        /// base.Dispose threw.
        /// </summary>
        public bool IsDisposed { get; private set; }
        private mapper Mapper { get; set; } = new mapper();

        public PrdSelectedDetListPersistenceRepository(ContextHolder db)
            : base(db)
        {

        }

        /// <summary>
        /// Any exception here, including one from base.Dispose, is logged and not rethrown to the
        /// caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// One class implements both mapping interfaces, so the overloads are told apart only by
        /// the types of source and destination.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdSelectedDetListBusiness, Prd_SelectedDetails>
            , IItemAsyncMapper<Prd_SelectedDetails, PrdSelectedDetListBusiness>

        {

            /// <summary>
            /// This direction does no awaiting, so the result is wrapped in Task.FromResult.
            /// </summary>
            public Task<Prd_SelectedDetails> MapAsync(string contextGuid, PrdSelectedDetListBusiness source, Prd_SelectedDetails destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields a null result even when a destination was supplied,
                        // and that destination is left untouched.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // A supplied destination is overwritten in place and returned, so the
                        // caller's object changes.
                        if (destination == null)
                            destination = new Prd_SelectedDetails();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        // The product guid is read through GetPrdGuid rather than a plain
                        // property.
                        destination.PrdGuid = source.GetPrdGuid();
                        destination.MasterGuid = source.MasterGuid;
                        destination.Description = source.Description;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // OperationCanceledException passes through unchanged. Any other exception
                        // whose message contains either of these two texts becomes a new
                        // OperationCanceledException without being logged. All other exceptions
                        // are logged, then rethrown with their original stack.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        else
                            WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }
            }

            /// <summary>
            /// This direction is truly asynchronous because SetPrdGuid is awaited, and
            /// ConfigureAwait(false) keeps the continuation off the caller's context.
            /// </summary>
            public async Task<PrdSelectedDetListBusiness> MapAsync(string contextGuid, Prd_SelectedDetails source, PrdSelectedDetListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {

                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }

                        if (destination == null)
                            destination = new PrdSelectedDetListBusiness(contextGuid);

                        // ContextGuid is set even on a supplied destination, so a reused object
                        // takes the new context.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;

                        // The product guid goes through SetPrdGuid rather than a plain
                        // assignment, tagged as EnSystem.Product, and it receives the token so
                        // that step can be cancelled.
                        await destination.SetPrdGuid(source.PrdGuid, EnSystem.Product, token).ConfigureAwait(false);
                        // These remaining fields are assigned only after SetPrdGuid completes. If
                        // it throws or is cancelled, they keep their earlier values.
                        destination.MasterGuid = source.MasterGuid;
                        destination.Description = source.Description;

                        
                        return destination;


                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // Same translation as the other direction: the two message texts become
                        // cancellation, and everything else is logged and rethrown.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        else
                            WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }
            }

            public Task<List<Prd_SelectedDetails>> MapListAsync(string contextGuid, IEnumerable<PrdSelectedDetListBusiness> source, List<Prd_SelectedDetails> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The generic arguments pick the business-to-row direction, and this mapper is
                // passed so MapperUtilities has the converter.
                return MapperUtilities.MapListAsync<PrdSelectedDetListBusiness, Prd_SelectedDetails>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PrdSelectedDetListBusiness>> MapListAsync(string contextGuid, IEnumerable<Prd_SelectedDetails> source, List<PrdSelectedDetListBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The generic arguments reversed here select the row-to-business direction, with
                // the same mapper instance.
                return MapperUtilities.MapListAsync<Prd_SelectedDetails, PrdSelectedDetListBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
