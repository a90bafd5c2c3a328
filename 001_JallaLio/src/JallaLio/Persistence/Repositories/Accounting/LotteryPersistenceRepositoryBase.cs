/*
 * Provides the abstract persistence repository for Lottery rows. It pairs a two-way field copier
 * between the Lottery database entity and LotteryBusiness with a disposal routine, and leaves a
 * date-range query to subclasses. Both mapper properties hand back the same private mapper
 * instance, so one object serves both directions. Dispose clears that instance, so the mapper
 * properties return null once the repository is disposed.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal abstract class LotteryPersistenceRepositoryBase : PersistenceRepository<LotteryBusiness, Lottery>, ILotteryRepository
    {
        /// <summary>
        /// A single instance implements both mapping directions; the mapper class has no fields, so
        /// each call depends only on its arguments.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public LotteryPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Both flags are true, matching the Status and Modified fields that the mapper copies in
        /// each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a second call returns at once and
        /// base.Dispose is attempted only once, even if it throws; any exception is logged and not
        /// rethrown.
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
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "Dispose");
            }
        }

        /// <summary>
        /// Both properties resolve to the same mapper object; the argument types pick which
        /// MapAsync overload runs.
        /// </summary>
        public override IItemAsyncMapper<Lottery, LotteryBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<LotteryBusiness, Lottery> MapToDatabase => Mapper;
        private class mapper : IItemAsyncMapper<LotteryBusiness, Lottery>,
                 IItemAsyncMapper<Lottery, LotteryBusiness>
        {
            /// <summary>
            /// Copies business-object fields onto the entity, creating a new Lottery when no
            /// destination is supplied; the work is synchronous and is wrapped in an
            /// already-completed task.
            /// </summary>
            public Task<Lottery> MapAsync(string contextGuid, LotteryBusiness source, Lottery destination = null, string tranName = "",
                CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor("MapAsync", "", 60000))
                {
                    try
                    {
                        // A null source gives a completed task whose result is null, even when a
                        // destination object was passed in.
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination is null)
                        {
                            destination = new Lottery();
                        }

                        // Guid is overwritten too, so a reused destination takes on the source's
                        // identity.
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.CashierGuid = source.CashierGuid;
                        destination.PardakhtGuid = source.PardakhtGuid;
                        destination.DateM = source.DateM;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // An error whose message contains either text is rethrown as
                        // OperationCanceledException without logging; any other error is logged
                        // and rethrown unchanged.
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

            /// <summary>
            /// Reverse direction: builds a LotteryBusiness bound to contextGuid when none is
            /// supplied, otherwise fills the given one.
            /// </summary>
            public Task<LotteryBusiness> MapAsync(string contextGuid, Lottery source, LotteryBusiness destination = null, string tranName = "",
                CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor("MapAsync", "", 60000))
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination is null)
                        {
                            destination = new LotteryBusiness(contextGuid);
                        }

                        // Set even on a supplied destination, so a reused business object is
                        // rebound to the caller's context.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.CashierGuid = source.CashierGuid;
                        destination.PardakhtGuid = source.PardakhtGuid;
                        destination.DateM = source.DateM;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                    }
                    catch (OperationCanceledException) { throw; }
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

            /// <summary>
            /// Hands the source, this mapper and any destination list to
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public Task<List<Lottery>> MapListAsync(string contextGuid,
                    IEnumerable<LotteryBusiness> source,
                     List<Lottery> destination = null,
                     string tranName = "",
                     CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,
                    destination: destination, tranName: tranName);
            }

            public Task<List<LotteryBusiness>> MapListAsync(string contextGuid,
                            IEnumerable<Lottery> source,
                             List<LotteryBusiness> destination = null,
                             string tranName = "",
                             CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,
                    destination: destination, tranName: tranName);
            }
        }
        /// <summary>
        /// The parameter order here is status, then the two dates, then cusGuid, which differs from
        /// the order of GetAllAsync in the score repository.
        /// </summary>
        public abstract Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, CancellationToken token, string tranName);
    }
}
