/*
 * Stores shipping marks, each looked up by a name together with the guid and document type of the
 * record it is attached to. A nested mapper copies the same field set between business objects and
 * database entities, and the repository uses it for both reads and writes. Saves require a
 * transaction name and pass the mapped entity to AddOrUpdateAsync along with its name, AsGuid and
 * AsType. SaveRangeAsync feeds items one by one into SaveAsync. The read methods dispose their
 * context only when called without a transaction name.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.ShippingMark;
using EntityCache.Core.Repository.Accounting.ShippingMark;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal class ShippingMarkPersistenceRepository : JallaLio.Persistence.PersistenceNoGuidRepository<ShippingMarkBusiness, Entities.Accounting.ShippingMark>, IShippingMarkRepository
    {
        /// <summary>
        /// Implements both mapping directions over the same twelve fields. Unlike the product price
        /// mapper, it logs every error other than OperationCanceledException and does not turn
        /// message texts into cancellations.
        /// </summary>
        private class mapper : IItemAsyncMapper<ShippingMarkBusiness, Entities.Accounting.ShippingMark>,
            IItemAsyncMapper<Entities.Accounting.ShippingMark, ShippingMarkBusiness>
        {
            #region Metody

            public Task<Entities.Accounting.ShippingMark> MapAsync(string contextGuid, ShippingMarkBusiness source, Entities.Accounting.ShippingMark destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result. Otherwise, a supplied destination is
                    // updated in place.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Entities.Accounting.ShippingMark();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Length = source.Length;
                    destination.Width = source.Width;
                    destination.NetWeight = source.NetWeight;
                    destination.GrossWeight = source.GrossWeight;
                    destination.Height = source.Height;
                    destination.TrackingNumber = source.TrackingNumber;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<ShippingMarkBusiness> MapAsync(string contextGuid, Entities.Accounting.ShippingMark source, ShippingMarkBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ShippingMarkBusiness(contextGuid);
                    // This is set before the copies and also on a supplied destination, so the
                    // result always carries this call's contextGuid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Length = source.Length;
                    destination.Width = source.Width;
                    destination.NetWeight = source.NetWeight;
                    destination.GrossWeight = source.GrossWeight;
                    destination.Height = source.Height;
                    destination.TrackingNumber = source.TrackingNumber;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<Entities.Accounting.ShippingMark>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<ShippingMarkBusiness> source, List<Entities.Accounting.ShippingMark> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Delegates to MapperUtilities with this mapper as the item mapper. The
                // cancellation token is not forwarded.
                return MapperUtilities.MapListAsync<ShippingMarkBusiness, Entities.Accounting.ShippingMark>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<ShippingMarkBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.ShippingMark> source, List<ShippingMarkBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Entities.Accounting.ShippingMark, ShippingMarkBusiness>(source, contextGuid, this, destination, tranName, 20);
            }

            #endregion Metody
        }

        #region Konštruktory

        public ShippingMarkPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }

        #endregion Konštruktory

        #region Vlastnosti

        public override IItemAsyncMapper<Entities.Accounting.ShippingMark, ShippingMarkBusiness> MapFromDatabase => this.Mapper;

        public override IItemAsyncMapper<ShippingMarkBusiness, Entities.Accounting.ShippingMark> MapToDatabase => this.Mapper;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Shared by both mapping properties and set to null by Dispose, after which those
        /// properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion Vlastnosti

        #region Metody

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ShippingMarkBusiness item, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();

                // A transaction name is mandatory, and this check runs before any context is
                // fetched. The context obtained under that name is not disposed by this method.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                try
                {
                    Acc_ModelContext db = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                    // Each call maps into a new entity object. AddOrUpdateAsync then receives it
                    // with Name, AsGuid and AsType, the same three values GetAsync matches on, and
                    // its result is added to res.
                    var i = await this.MapToDatabase.MapAsync(this.ContextGuid, item, tranName: tranName, token: token);
                    res.AddReturnedValue(await db.AddOrUpdateAsync(i, i.Name, i.AsGuid, i.AsType));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The error is logged and rethrown, so the caller receives the exception
                    // rather than res. OperationCanceledException skips logging.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);

                    res.AddReturnedValue(ex);
                    throw;
                }

                return res;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ShippingMarkBusiness> items, CancellationToken token, string tranName)
        {
            // Checked here as well, so an empty name fails before any item is attempted. Otherwise
            // it would fail inside the first SaveAsync and be caught and recorded below; with an
            // empty item list it would not fail at all.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Items are saved in order under the same transaction name, and each result is
                    // appended to ret. For example, with three items where the second throws, ret
                    // holds the first result and the exception, and the third item is never
                    // attempted.
                    foreach (ShippingMarkBusiness product in items)
                        ret.AddReturnedValue(await this.SaveAsync(product, token, tranName));
                }
                catch (Exception ex)
                {
                    // This catch also takes OperationCanceledException and the errors SaveAsync
                    // rethrows. It logs them and records them in ret instead of rethrowing, so the
                    // method returns normally after a failure or a cancellation.
                    WebErrorLog.Instance.StartLog(ex);

                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        public override void Dispose()
        {
            try
            {
                // Repeated calls are no-ops because of this guard. Errors during disposal are
                // logged and not rethrown.
                if (this.IsDisposed)
                    return;

                this.IsDisposed = true;
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task<System.Collections.Generic.IEnumerable<ShippingMarkBusiness>> GetAllAsync(Guid asGuid, PacketParser.Entities.Document asType, bool status, System.Threading.CancellationToken token, string tranName)
        {
            // As in GetAsync, the context is disposed in finally only when tranName is null or
            // empty.
            var db = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // All three filters must match exactly, so marks with the other status value are
                // left out. When nothing matches, an empty entity list is still passed to the list
                // mapper.
                var ere = await db.ShippingMark.Where(q => q.AsGuid == asGuid && q.AsType == asType && q.Status == status).ToListAsync(token);

                return await this.MapFromDatabase.MapListAsync(this.ContextGuid, ere, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                // Cancellations from the query also land here; they are logged and then rethrown.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        public async Task<ShippingMarkBusiness> GetAsync(string name, Guid asGuid, PacketParser.Entities.Document asType, System.Threading.CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // SingleOrDefaultAsync returns null when nothing matches, and the mapper turns
                // that into a null result. It throws InvalidOperationException when more than one
                // mark shares the name, AsGuid and AsType, and that exception is logged and
                // rethrown.
                var ere = await db.ShippingMark.SingleOrDefaultAsync(q => q.AsGuid == asGuid && q.AsType == asType && q.Name == name, token);

                return await this.MapFromDatabase.MapAsync(this.ContextGuid, ere, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        #endregion Metody
    }
}
