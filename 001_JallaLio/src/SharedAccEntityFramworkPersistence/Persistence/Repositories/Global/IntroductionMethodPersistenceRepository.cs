/*
 * Loads and maps introduction method records between the Entity Framework entity
 * IntroductionMethod and the business object IntroductionMethodBusiness, on top of a generic
 * synchronising repository base. The nested mapper converts in both directions, and the same
 * instance is exposed through both MapFromDatabase and MapToDatabase. GetAsync takes a context
 * from the shared ContextHolder under a transaction name, finds one row by name and passes it
 * through the mapper. Errors follow one pattern throughout: two known message texts become
 * OperationCanceledException, and any other error is logged through WebErrorLog and rethrown.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    internal class IntroductionMethodPersistenceRepository : PersistenceSyncRepository<IntroductionMethodBusiness, IntroductionMethod>, IIntroductionMethodRepository
    {
        #region Properties

        /// <summary>
        /// Single stateless instance serving both mapping directions; it is set to null on Dispose,
        /// so both mapping properties return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Constructors
        public IntroductionMethodPersistenceRepository(ContextHolder db) : base(db) { }
        private bool _isDisposed = false;
        public override void Dispose()
        {
            try
            {
                // Guard makes repeated Dispose calls no-ops; the flag is set before base.Dispose,
                // so a throw there still leaves the object marked disposed.
                if (_isDisposed) return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception er)
            {
                // Errors during disposal are logged and swallowed rather than propagated, and the
                // logger's return value is discarded.
                _ = WebErrorLog.Instance.StartLog(er);
            }
        }

        #endregion

        #region Override Inherited Method

        /// <summary>
        /// Both flags return true unconditionally, matching the Modified and Status fields the
        /// mapper copies.
        /// </summary>
        public override bool HasModified => true;

        public override bool HasStatus => true;

        public override IItemAsyncMapper<IntroductionMethod, IntroductionMethodBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<IntroductionMethodBusiness, IntroductionMethod> MapToDatabase => Mapper;

        #endregion

        #region Method

        #region Get

        public async Task<IntroductionMethodBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            // The cast sits outside the try, so a context of another type throws
            // InvalidCastException unlogged, and the finally block does not run.
            Global_ModelContext context = (Global_ModelContext)dbContext.GetContext(tranName, 60000);
            try
            {
                // Both sides are lowercased, so "Email" matches a stored "EMAIL"; if several rows
                // differ only by case, FirstOrDefaultAsync returns just one of them.
                var item = await context.IntroductionMethod.FirstOrDefaultAsync(q => q.Name.ToLower() == name.ToLower(), token).ConfigureAwait(false);
                if (item == null) return null;
                // No destination is passed, so the mapper builds a new business object tied to
                // this repository's ContextGuid.
                return await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception er)
            {
                // Only these two exact message texts are treated as cancellation; the replacement
                // exception does not carry the original as its inner exception.
                if (er.Message.Contains("Operation cancelled by user.") || er.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                _ = WebErrorLog.Instance.StartLog(er);
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given; with a name it
                // is left open.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        #endregion

        #endregion

        #region Mapper
        private class mapper : IItemAsyncMapper<IntroductionMethodBusiness, IntroductionMethod>, IItemAsyncMapper<IntroductionMethod, IntroductionMethodBusiness>
        {
            #region Methods
            /// <summary>
            /// When source is null, the result is null whatever destination was passed; otherwise a
            /// supplied destination is overwritten in place and returned, and a new entity is
            /// created only when none is given.
            /// </summary>
            public Task<IntroductionMethod> MapAsync(string contextGuid, IntroductionMethodBusiness source, IntroductionMethod destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null) destination = new IntroductionMethod();

                    //Uniqueidentifier
                    destination.Guid = source.Guid;

                    //DateTime
                    destination.Modified = source.Modified;

                    destination.Name = source.Name;

                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception er)
                {
                    if (er.Message.Contains("Operation cancelled by user.") || er.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    _ = WebErrorLog.Instance.StartLog(er);
                    throw;
                }
            }
            /// <summary>
            /// Database-to-business direction; unlike the entity, a new business object needs
            /// contextGuid in its constructor, and every copied field mirrors the other overload.
            /// </summary>
            public Task<IntroductionMethodBusiness> MapAsync(string contextGuid, IntroductionMethod source, IntroductionMethodBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null) destination = new IntroductionMethodBusiness(contextGuid);

                    //Uniqueidentifier
                    destination.Guid = source.Guid;

                    //DateTime
                    destination.Modified = source.Modified;

                    destination.Name = source.Name;

                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception er)
                {
                    if (er.Message.Contains("Operation cancelled by user.") || er.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    _ = WebErrorLog.Instance.StartLog(er);
                    throw;
                }
            }

            /// <summary>
            /// The list overloads delegate to MapperUtilities, passing this mapper with the context
            /// guid and transaction name.
            /// </summary>
            public Task<List<IntroductionMethod>> MapListAsync(string contextGuid, IEnumerable<IntroductionMethodBusiness> source, List<IntroductionMethod> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<IntroductionMethodBusiness>> MapListAsync(string contextGuid, IEnumerable<IntroductionMethod> source, List<IntroductionMethodBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            #endregion
        }
        #endregion
    }
}
