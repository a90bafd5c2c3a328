/*
 * Reads and writes customer titles through an Entity Framework context taken from the shared
 * ContextHolder, converting between the CustomerTitle row and the CusTitleBusiness object. One
 * nested mapper instance serves both directions and backs MapFromDatabase and MapToDatabase, so
 * GetAsync and the inherited save path map through the same object. GetAsync looks up one title by
 * exact name. SaveRangeAsync requires a transaction name and passes each item to the inherited
 * SaveAsync, collecting the results. Dispose sets the mapper to null, so no read or save should
 * run after it.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces;
using JallaLio.Entities;
using JallaLio.Model;
namespace JallaLio.Persistence.Repositories
{
    internal class CustomerTitlePersistenceRepository : PersistenceSyncRepository<CusTitleBusiness, CustomerTitle>, ICustomerTitleRepository
    {

        #region Attribute

        /// <summary>
        /// A single mapper object implements both mapping interfaces. Dispose sets it to null,
        /// after which both mapper properties below return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<CustomerTitle, CusTitleBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<CusTitleBusiness, CustomerTitle> MapToDatabase { get => Mapper; }
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        #endregion

        #region Constructor
        internal CustomerTitlePersistenceRepository(ContextHolder db) : base(db)
        {

        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns the first title whose Name equals name exactly, mapped to a business object
        /// tagged with this repository's ContextGuid, or null when no row matches.
        /// </summary>
        public async Task<CusTitleBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            using (var l_oJaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    var result = await context.CustomersTitle.FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);
                    // A missing row returns null straight away, without calling the mapper.
                    if (result == null)
                        return null;
                    // Mapping completes inside the try, so the business object is fully built
                    // before the finally block can dispose the context.
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, result, tranName: tranName, token: token).ConfigureAwait(false);
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation passes through without being logged.
                    throw;
                }
                catch (Exception Ex)
                {

                    // These two provider messages become a plain OperationCanceledException.
                    // Callers then handle a user cancel or a closed connection the same way as
                    // token cancellation, and neither is logged.
                    if (Ex.Message.Contains("Operation cancelled by user.") || Ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }
                finally
                {
                    // Only a context fetched without a transaction name is disposed here. A
                    // context belonging to a named transaction is not disposed, so later calls in
                    // that transaction can use it.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the items in order through SaveAsync under one transaction and folds each item's
        /// result into a single ReturnedSaveFuncInfo. A null or empty list returns an empty result.
        /// An empty tranName throws ArgumentNullException before anything is saved.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CusTitleBusiness> lst, CancellationToken token, string tranName)
        {

            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var l_oJaegerMonitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (lst != null && lst.Any())
                    {

                        foreach (var item in lst)
                        {
                            // Each save is awaited before the next item starts, so saves never
                            // overlap on the transaction's context.
                            ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                        }



                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    // Any other failure is logged and added to ret, then rethrown, so the caller
                    // receives the exception rather than ret.
                    WebErrorLog.Instance.StartLog(Ex);
                    ret.AddReturnedValue(Ex);
                    throw;
                }
                return ret;


            }
        }

        #endregion

        #region mapper
        /// <summary>
        /// Copies the same ten fields in each direction. The to-business direction also stamps
        /// contextGuid onto the result, while the to-entity direction ignores contextGuid, tranName
        /// and token.
        /// </summary>
        private class mapper : IItemAsyncMapper<CusTitleBusiness, CustomerTitle>, IItemAsyncMapper<CustomerTitle, CusTitleBusiness>
        {



            public Task<CustomerTitle> MapAsync(string contextGuid, CusTitleBusiness source, CustomerTitle destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result rather than an empty entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);

                    }
                    // When a destination is passed in, its fields are overwritten in place and
                    // that same instance is returned.
                    if (destination == null)
                    {
                        destination = new CustomerTitle();
                    }
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    if (Ex.Message.Contains("Operation cancelled by user.") || Ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<CusTitleBusiness> MapAsync(string contextGuid, CustomerTitle source, CusTitleBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var l_oJaegerMonitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);

                        }
                        if (destination == null)
                        {
                            // A new business object is created with contextGuid. ContextGuid is
                            // assigned again below so that a reused destination also takes this
                            // context.
                            destination = new CusTitleBusiness(contextGuid);
                        }
                        destination.ContextGuid = contextGuid;
                        destination.Name = source.Name;
                        destination.Status = source.Status;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;

                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception Ex)
                    {
                        if (Ex.Message.Contains("Operation cancelled by user.") || Ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(Ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities with this mapper. Only source,
            /// contextGuid, the mapper, destination and tranName are passed on.
            /// </summary>
            public Task<List<CustomerTitle>> MapListAsync(string contextGuid, IEnumerable<CusTitleBusiness> source, List<CustomerTitle> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<CusTitleBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerTitle> source, List<CusTitleBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
        #region Dispose
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // A second call returns early, so the base class is disposed at most once.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception Ex)
            {
                // Failures during disposal are logged and not rethrown.
                WebErrorLog.Instance.StartLog(Ex);
            }
        }

        #endregion

    }//End Of Class
}//End Of Namespace
