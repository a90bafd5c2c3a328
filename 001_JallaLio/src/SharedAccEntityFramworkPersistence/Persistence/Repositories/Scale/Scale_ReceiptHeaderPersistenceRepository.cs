/*
 * Persists scale receipt headers through the shared generic PersistenceRepository, with a private
 * nested mapper that converts between Scale_ReceiptHeaderBusiness and the Scale_ReceiptHeader
 * entity. One mapper instance is returned for both MapFromDatabase and MapToDatabase, and
 * HasStatus and HasModified both report true. Each direction copies the same fourteen fields,
 * ending with Guid. Dispose releases the mapper before the base repository.
 */
using EntityCache.Business.Scale;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using SharedAccEntityFramworkPersistence.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal class Scale_ReceiptHeaderPersistenceRepository : JallaLio.Persistence.PersistenceRepository<Scale_ReceiptHeaderBusiness, Scale_ReceiptHeader>, IScale_ReceiptHeaderRepository, IDisposable
    {
        /// <summary>
        /// The two properties share one Mapper object; since Dispose sets it to null, they return
        /// null once the repository is disposed.
        /// </summary>
        public override IItemAsyncMapper<Scale_ReceiptHeader, Scale_ReceiptHeaderBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Scale_ReceiptHeaderBusiness, Scale_ReceiptHeader> MapToDatabase => Mapper;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Created once per repository and holds no state of its own, so calls through it do not
        /// affect each other.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public Scale_ReceiptHeaderPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        { }

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // IsDisposed flips to true before the base is disposed, so a second call does
                // nothing; an exception from base.Dispose is logged rather than thrown, and the
                // call is not repeated.
                if (IsDisposed == true)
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
        /// Each MapAsync either fills the destination passed in or creates one, then returns it in
        /// an already completed Task, since no work is awaited.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_ReceiptHeader, Scale_ReceiptHeaderBusiness>
        , IItemAsyncMapper<Scale_ReceiptHeaderBusiness, Scale_ReceiptHeader>
        {
            #region ReceiptHeader
            public Task<Scale_ReceiptHeaderBusiness> MapAsync(string contextGuid, Scale_ReceiptHeader source, Scale_ReceiptHeaderBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // With a null source the result is null, and a passed-in destination is
                    // neither filled nor returned.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Scale_ReceiptHeaderBusiness(contextGuid);
                    // Fields are copied one by one, so a field added to both types must be added
                    // here and in the reverse overload, or it is lost on that side.
                    destination.WorkstationIp = source.WorkstationIp;
                    destination.SerialNumber = source.SerialNumber;
                    destination.ReceiptNumber = source.ReceiptNumber;
                    destination.ReceiptTime = source.ReceiptTime;
                    destination.GhorfehName = source.GhorfehName;
                    destination.WorkstationNumber = source.WorkstationNumber;
                    destination.UserName = source.UserName;
                    destination.InvoiceType = source.InvoiceType;
                    destination.DiscountSupercharge = source.DiscountSupercharge;
                    destination.TotalAmounts = source.TotalAmounts;
                    destination.TotalWeights = source.TotalWeights;
                    destination.TotalItems = source.TotalItems;
                    destination.TotalItemFromPlu = source.TotalItemFromPlu;
                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Exceptions whose message contains either text are rethrown as
                    // OperationCanceledException, matching the type passed through unchanged
                    // above; anything else is logged to WebErrorLog and rethrown as is.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business-to-entity direction, mirroring the overload above with the same null
            /// handling and error mapping.
            /// </summary>
            public Task<Scale_ReceiptHeader> MapAsync(string contextGuid, Scale_ReceiptHeaderBusiness source, Scale_ReceiptHeader destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Scale_ReceiptHeader();
                    destination.WorkstationIp = source.WorkstationIp;
                    destination.SerialNumber = source.SerialNumber;
                    destination.ReceiptNumber = source.ReceiptNumber;
                    destination.ReceiptTime = source.ReceiptTime;
                    destination.GhorfehName = source.GhorfehName;
                    destination.WorkstationNumber = source.WorkstationNumber;
                    destination.UserName = source.UserName;
                    destination.InvoiceType = source.InvoiceType;
                    destination.DiscountSupercharge = source.DiscountSupercharge;
                    destination.TotalAmounts = source.TotalAmounts;
                    destination.TotalWeights = source.TotalWeights;
                    destination.TotalItems = source.TotalItems;
                    destination.TotalItemFromPlu = source.TotalItemFromPlu;
                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same conversion of the two message texts into OperationCanceledException as
                    // in the other overload.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Scale_ReceiptHeaderBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_ReceiptHeader> source, List<Scale_ReceiptHeaderBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Whole lists go through MapperUtilities.MapListAsync with this mapper, and the
                // optional destination list is passed along as given.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_ReceiptHeader>> MapListAsync(string contextGuid, IEnumerable<Scale_ReceiptHeaderBusiness> source, List<Scale_ReceiptHeader> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Reverse list mapping, delegated the same way with this mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion
        }




    }
}
