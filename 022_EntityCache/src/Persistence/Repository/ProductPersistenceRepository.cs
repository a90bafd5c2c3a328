/*
 * Stores and loads products in a local SQLite database through sqlite-net's async connection,
 * converting between the Product row and the ProductBusiness object with the nested mapper, which
 * copies each field by hand in both directions. Reads query the Product table by code, Guid,
 * IdProduct or master Guid and run the row through MapFromDatabase; they log any exception and
 * return null, so null means both "not found" and "failed". Writes split items by Status into
 * removals and base saves, and the delete, save and delivery paths retry after a one-second pause
 * while tryCount allows. Most public methods first check IsDisposed; Dispose sets that flag once,
 * starts closing the connection on a background task and disposes the owned technical repository.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.EventArgs;

using SQLite;

using EntityCache.Entities;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Persistence.Repository.Accounting;

namespace EntityCache.Persistence.Repository
{
    internal partial class ProductPersistenceRepository :
        PersistenceDetailRepository<ProductBusiness, Product>,
        IProductRepository
    {
        /// <summary>
        /// Set by the constructor, which rejects null; Dispose later sets it to null from a
        /// background task, so code running after Dispose can find it null.
        /// </summary>
        protected SQLiteAsyncConnection AsyncConnection { get; set; }
        /// <summary>
        /// Not null-checked by the constructor; GetAsync, GetByIdProductAsync and
        /// GetVariationProductAsync read Context.Guid inside their try blocks, so a null context
        /// there is logged and turns into a null result.
        /// </summary>
        public WebContextHolder Context { get; private set; }

        /// <summary>
        /// Owned by this repository: created in the constructor, handed to both mapper instances,
        /// and disposed and cleared in Dispose.
        /// </summary>
        private PrdTechnicalPersistanceRepository prdTechnicalRepo;

        /// <summary>
        /// Requires a non-null connection; the same connection and context also go to the base
        /// repository and to the technical repository, so all three work through one connection.
        /// </summary>
        public ProductPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            AsyncConnection = asyncConnection ?? throw new ArgumentNullException(nameof(asyncConnection));
            Context = context;
            prdTechnicalRepo = new PrdTechnicalPersistanceRepository(asyncConnection, context);
            // Two separate mapper instances are built over the same technical repository; each
            // implements both mapping interfaces, and the property types decide which direction
            // each one exposes.
            MapFromDatabase = new mapper(prdTechnicalRepo);
            MapToDatabase = new mapper(prdTechnicalRepo);

        }



        #region Overrides

        /// <summary>
        /// Maps the first row whose Code equals code. A missing row gives null because the mapper
        /// returns null for a null source, and any exception is logged and also gives null, so
        /// callers can't tell the two apart.
        /// </summary>
        public async Task<ProductBusiness> GetAsync(long code, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var queryResult = await AsyncConnection
                   .Table<Product>()
                   .FirstOrDefaultAsync(x => x.Code == code);
                // With no destination supplied, the mapper builds a new ProductBusiness carrying
                // Context.Guid.
                ProductBusiness result = await MapFromDatabase.MapAsync(Context.Guid, queryResult);
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Finds the row by Guid and maps it into a fresh ProductBusiness built with the base
        /// repository's ContextGuid rather than Context.Guid. A missing row still gives null,
        /// because the mapper returns null before it touches the supplied object.
        /// </summary>
        public async Task<ProductBusiness> GetFromDatabaseAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var queryResult = await AsyncConnection
                   .Table<Product>()
                   .FirstOrDefaultAsync(x => x.Guid == guid);
                ProductBusiness result = await MapFromDatabase.MapAsync(this.ContextGuid, queryResult, new ProductBusiness(this.ContextGuid));
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Maps the first row whose IdProduct equals the given string; when several rows match,
        /// only the one the query returns first is mapped. Null results follow the same rule as
        /// GetAsync.
        /// </summary>
        public async Task<ProductBusiness> GetByIdProductAsync(string idProduct, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var queryResult = await AsyncConnection
                    .Table<Product>()
                    .FirstOrDefaultAsync(x => x.IdProduct == idProduct);
                ProductBusiness result = await MapFromDatabase.MapAsync(Context.Guid, queryResult);
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the highest Code among products in the group, or among all products when
        /// defGroupGuid is Guid.Empty, because the predicate's second clause is then true for every
        /// row. With codes 1001 and 1005 in the group the result is 1005; with no matching rows it
        /// is 1000. The whole matching set is loaded into memory to take the maximum, and there is
        /// no try block, so database errors reach the caller.
        /// </summary>
        public async Task<long> GetNextCodeAsync(Guid defGroupGuid, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            var products = await AsyncConnection.Table<Product>()?.Where(m => m.GuidGroup == defGroupGuid || defGroupGuid == Guid.Empty)?.ToListAsync();
            if (products?.Count > 0)
            {
                return products.Max(m => m.Code);
            }
            else
            {
                return 1000;
            }
        }

        /// <summary>
        /// Deletes each item's row by Guid, one statement per item. The disposed check sits inside
        /// the outer try, so an ObjectDisposedException is caught and handled here like any other
        /// failure. A new ReturnedSaveFuncInfo is returned on every path, and the result of a retry
        /// is discarded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<ProductBusiness> items, short tryCount, string tranName)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // All writes through Locks.DbSemaphore are serialized; the finally block releases
                // it on every path out of the inner try, before any retry waits for it again.
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // Rows deleted before a failure stay deleted; a retry repeats every item, and
                    // a Guid whose row is already gone matches nothing.
                    foreach (ProductBusiness prdBusiness in items)
                    {
                        _ = await AsyncConnection.Table<Product>()
                            .DeleteAsync(x => x.Guid == prdBusiness.Guid);
                    }
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception Ex)
            {
                // Each level logs its own exception after its retry returns. With tryCount 2 and
                // every attempt failing, attempts run with 2, 1 and 0, so there are three attempts
                // and three log entries.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    _ = await DeleteRangeAsync(items, --tryCount, tranName);
                }

                WebErrorLog.ErrorLogInstance.StartLog(Ex);
            }

            return new ReturnedSaveFuncInfo();
        }

        /// <summary>
        /// Items whose Status is false are removed by Guid through RemoveAsync, one at a time; then
        /// the items whose Status is true go to the base SaveRangeAsync in one call. Removals
        /// therefore run before any save.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductBusiness> items, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // items is enumerated here, again below, and again from the start on a retry, so a
                // lazily built sequence is evaluated each time.
                foreach (ProductBusiness item in items.Where(p => p.Status == false))
                {
                    // A removal that reports an error ends the whole call with that result, so no
                    // later removal or save runs, and removals already done stay done.
                    ReturnedSaveFuncInfo result = await RemoveAsync(item.Guid, tryCount, tranName);
                    if (result.HasError)
                    {
                        return result;
                    }
                }

                return await base.SaveRangeAsync(items.Where(p => p.Status == true), tryCount, tranName);
            }
            catch (Exception ex)
            {
                // A retry reruns both passes with tryCount lowered, but its result is discarded:
                // this level still logs its exception and returns a ReturnedSaveFuncInfo built
                // from it.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    _ = await SaveRangeAsync(items, --tryCount, tranName);
                }

                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }
        }

        /// <summary>
        /// Hands the save response to the base implementation. Cancellation is neither retried nor
        /// logged; it comes back as a ReturnedSaveFuncInfo instead of an exception. Other failures
        /// retry while tryCount is zero or more, and the retry's result is returned. With tryCount
        /// 1 and every attempt failing, attempts run with 1, 0 and -1, which makes three in all,
        /// and only the last one logs and returns the error.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse res, System.Threading.CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                return await base.SetSaveResultAsync(res, token, tryCount, tranName);
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo(ex);
            }
            catch (Exception Ex)
            {
                if (tryCount >= 0)
                {
                    // This pause does not take the token, so a cancellation does not cut the
                    // one-second wait short.
                    await Task.Delay(1000);
                    return await SetSaveResultAsync(res, token, --tryCount, tranName);
                }

                WebErrorLog.ErrorLogInstance.StartLog(Ex);
                return new ReturnedSaveFuncInfo(Ex);
            }
        }

        /// <summary>
        /// Hands a delivery record to the base SetDeliveryAsync. Unlike SetSaveResultAsync,
        /// cancellation is rethrown to the caller. Other failures retry while tryCount is above
        /// zero; the retry's result is discarded, and this level logs its exception, adds it to ret
        /// and returns ret whatever the retry returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDelivery(WebDelivery del, System.Threading.CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

                using JaegerMonitor monitor = new JaegerMonitor();
            // ret is used only on the failure path; success returns the base result directly.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                return await base.SetDeliveryAsync(del, token, tryCount, tranName);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception Ex)
            {
                if (tryCount > 0)
                {
                    // This wait takes the token, so a cancellation during it throws
                    // OperationCanceledException from inside this catch block and leaves
                    // SetDelivery without being logged.
                    await Task.Delay(1000, token);
                    _ = await SetDelivery(del, token, --tryCount, tranName);
                }

                WebErrorLog.ErrorLogInstance.StartLog(Ex);
                _ = ret.AddReturnedValue(Ex);
                return ret;
            }
        }

        /// <summary>
        /// Set only by Dispose(bool); most public methods here check it first and throw
        /// ObjectDisposedException.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Runs its body once: the flag is set before any cleanup, so a later call returns at once.
        /// After the connection close is started, the technical repository and then the base are
        /// disposed; any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
                if (AsyncConnection != null)
                {
                    // Neither this task nor the task CloseAsync returns is awaited, so Dispose
                    // returns before the close finishes, and AsyncConnection becomes null from
                    // that task at some later point.
                    Task.Run(() => 
                    { 
                        AsyncConnection.CloseAsync();
                        this.AsyncConnection = null;
                    });
                }

                // The field is cleared, so nothing in this class may use it after Dispose; the
                // mappers still hold their own reference to the disposed instance.
                this.prdTechnicalRepo.Dispose();
                this.prdTechnicalRepo = null;

                base.Dispose(disposing);
            }
            catch (Exception Ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Ex);
            }
        }

        /// <summary>
        /// Loads every product whose MasterGuid equals prdGuid and maps the rows as a list. No
        /// match gives an empty list, and any exception is logged and gives null. Unlike the other
        /// reads, it does not check IsDisposed first.
        /// </summary>
        public async Task<List<ProductBusiness>> GetVariationProductAsync(Guid prdGuid, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                var queryResult = await AsyncConnection
                   .Table<Product>()
                   .Where(w => w.MasterGuid == prdGuid)
                   .ToListAsync();
                List<ProductBusiness> result = await MapFromDatabase.MapListAsync(Context.Guid, queryResult, new List<ProductBusiness>());
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        #endregion

        #region mapper

        /// <summary>
        /// Row-to-business direction used by the reads that return ProductBusiness; the public
        /// setter lets other code replace the mapper the constructor installs.
        /// </summary>
        public override IItemAsyncMapper<Product, ProductBusiness> MapFromDatabase { get; set; }

        /// <summary>
        /// Business-to-row direction, installed by the constructor alongside MapFromDatabase.
        /// </summary>
        public override IItemAsyncMapper<ProductBusiness, Product> MapToDatabase { get; set; }

        /// <summary>
        /// Each MapAsync fills the given destination or a new one and returns null for a null
        /// source. On an exception it logs the exception with the last progress marker and returns
        /// the partly filled destination rather than throwing.
        /// </summary>
        private class mapper : IItemAsyncMapper<ProductBusiness, Product>,
            IItemAsyncMapper<Product, ProductBusiness>
        {
            PrdTechnicalPersistanceRepository _prdTechRepo;
            public mapper(PrdTechnicalPersistanceRepository prdTechRepo)
            {
                _prdTechRepo = prdTechRepo;
            }

            private mapper() { }

            /// <summary>
            /// Business to row. cpnt is a progress marker written into the error log, so a logged
            /// value shows roughly which group of assignments was reached; its values are labels
            /// only and don't follow a strict order.
            /// </summary>
            public async Task<Product> MapAsync(string contextGuid, ProductBusiness source, Product destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                int cpnt = 0;
                try
                {
                    // A null source returns null even when a destination object was passed; the
                    // passed object is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    cpnt = 5;

                    // A supplied row is overwritten field by field below; any field not assigned
                    // here keeps its old value.
                    if (destination == null)
                    {
                        destination = new Product();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AutoSellSt = source.AutoSellSt;
                    cpnt = 10;

                    destination.BPercent1 = source.BPercent1;
                    destination.BPercent2 = source.BPercent2;
                    destination.BPercent3 = source.BPercent3;
                    destination.BPercent4 = source.BPercent4;
                    destination.Buy1 = source.Buy1;
                    destination.Buy2 = source.Buy2;
                    cpnt = 15;
                    destination.Buy3 = source.Buy3;
                    destination.BuyLast = source.BuyLast;
                    destination.Code = source.Code;
                    destination.CreateDate = source.CreateDate;
                    destination.Description = source.Description;
                    destination.DiscountPercent = source.DiscountPercent;
                    cpnt = 20;
                    destination.FullContent = source.FullContent;
                    destination.Height = source.Height;
                    destination.IdProduct = source.IdProduct;
                    destination.IsTax = source.IsTax;
                    destination.IsSerial = source.IsSerial;
                    cpnt = 25;
                    destination.KardexPrice = source.KardexPrice;
                    destination.Keywords = source.Keywords;
                    destination.MetaDesc = source.MetaDesc;
                    destination.Mojodi = source.Mojodi;
                    destination.Name = source.Name;
                    cpnt = 30;
                    destination.OtherPics = source.OtherPics;
                    destination.Pic = source.Pic;
                    destination.QuickText = source.QuickText;
                    destination.ScaleSt = source.ScaleSt;
                    destination.Score = source.Score;
                    destination.Sell1 = source.Sell1;
                    cpnt = 35;
                    destination.Sell1Qt = source.Sell1Qt;
                    destination.Sell2 = source.Sell2;
                    destination.Sell2Qt = source.Sell2Qt;
                    destination.Sell3 = source.Sell3;
                    destination.Sell3Qt = source.Sell3Qt;
                    destination.Sell4 = source.Sell4;
                    destination.Sell4Qt = source.Sell4Qt;
                    cpnt = 40;
                    destination.Sell5 = source.Sell5;
                    destination.Sell5Qt = source.Sell5Qt;
                    destination.Sell6 = source.Sell6;
                    destination.Sell6Qt = source.Sell6Qt;
                    destination.Sell7 = source.Sell7;
                    destination.Sell7Qt = source.Sell7Qt;
                    destination.Sell8 = source.Sell8;
                    cpnt = 45;
                    destination.Sell8Qt = source.Sell8Qt;
                    destination.SellKasr1 = source.SellKasr1;
                    destination.SellKasr2 = source.SellKasr2;
                    destination.SellKasr3 = source.SellKasr3;
                    destination.SellKasr4 = source.SellKasr4;
                    cpnt = 50;
                    destination.SellKasr5 = source.SellKasr5;
                    destination.SellKasr6 = source.SellKasr6;
                    destination.SellKasr7 = source.SellKasr7;
                    destination.SellKasr8 = source.SellKasr8;
                    destination.SellSood1 = source.SellSood1;
                    destination.SellSood2 = source.SellSood2;
                    destination.SellSood3 = source.SellSood3;
                    cpnt = 55;
                    destination.SellSood4 = source.SellSood4;
                    destination.SellSood5 = source.SellSood5;
                    destination.SellSood6 = source.SellSood6;
                    destination.SellSood7 = source.SellSood7;
                    destination.SellSood8 = source.SellSood8;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    cpnt = 60;
                    destination.T1 = source.T1;
                    destination.T2 = source.T2;
                    destination.T3 = source.T3;
                    destination.T4 = source.T4;
                    destination.T5 = source.T5;
                    destination.T6 = source.T6;
                    cpnt = 65;
                    destination.T7 = source.T7;
                    destination.T8 = source.T8;
                    destination.V2Qt = source.V2Qt;
                    destination.V3Qt = source.V3Qt;
                    cpnt = 70;
                    destination.V4Qt = source.V4Qt;
                    destination.Width = source.Width;
                    destination.Weight = source.Weight;
                    destination.GuidGroup = source.GuidGroup;
                    destination.GuidVahed = source.GuidVahed;
                    destination.V2Guid = source.V2Guid;
                    destination.V3Guid = source.V3Guid;
                    cpnt = 80;
                    destination.V4Guid = source.V4Guid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    cpnt = 900;
                    destination.OrderPoint = source.OrderPoint;
                    cpnt = 91;
                    destination.Tags = source.Tags;
                    cpnt = 92;
                    cpnt = 93;
                    // The list is stored as one comma-joined string, and null becomes an empty
                    // string; for example a list of a.jpg and b.jpg is stored as a.jpg,b.jpg.
                    destination.ImageList = source.ImageListData != null ? string.Join(",", source.ImageListData) : "";

                    destination.Type = source.Type;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{cpnt}//sqlite//ProductBusiness source, Product destination = null");
                }

                return destination;
            }

            /// <summary>
            /// Row to business. The result is always stamped with contextGuid, even when a
            /// destination is supplied, and on success it is marked unchanged.
            /// </summary>
            public async Task<ProductBusiness> MapAsync(string contextGuid, Product source, ProductBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                int cpnt = 0;
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }

                    cpnt = 5;

                    if (destination == null)
                    {
                        // A new object is built with the context Guid; ContextGuid is set again
                        // below so that a supplied destination gets it too.
                        destination = new ProductBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AutoSellSt = source.AutoSellSt;

                    destination.BPercent1 = source.BPercent1;
                    destination.BPercent2 = source.BPercent2;
                    destination.BPercent3 = source.BPercent3;
                    destination.BPercent4 = source.BPercent4;
                    destination.Buy1 = source.Buy1;
                    destination.Buy2 = source.Buy2;
                    cpnt = 2000;
                    destination.Buy3 = source.Buy3;
                    cpnt = 2001;
                    destination.BuyLast = source.BuyLast;
                    cpnt = 2002;
                    destination.Code = source.Code;
                    cpnt = 2003;
                    destination.CreateDate = source.CreateDate;
                    cpnt = 2004;
                    destination.Description = source.Description;
                    cpnt = 2005;
                    destination.DiscountPercent = source.DiscountPercent;
                    cpnt = 2006;
                    destination.FullContent = source.FullContent;
                    cpnt = 2007;
                    destination.Height = source.Height;
                    cpnt = 2008;
                    destination.IdProduct = source.IdProduct;
                    cpnt = 2009;
                    destination.IsTax = source.IsTax;
                    cpnt = 2010;
                    destination.IsSerial = source.IsSerial;
                    cpnt = 40;
                    destination.KardexPrice = source.KardexPrice;
                    destination.Keywords = source.Keywords;
                    destination.MetaDesc = source.MetaDesc;
                    destination.Mojodi = source.Mojodi;
                    destination.Name = source.Name;
                    destination.OtherPics = source.OtherPics;
                    destination.Pic = source.Pic;
                    destination.QuickText = source.QuickText;
                    destination.ScaleSt = source.ScaleSt;
                    destination.Score = source.Score;
                    destination.Sell1 = source.Sell1;
                    destination.Sell1Qt = source.Sell1Qt;
                    destination.Sell2 = source.Sell2;
                    destination.Sell2Qt = source.Sell2Qt;
                    cpnt = 60;
                    destination.Sell3 = source.Sell3;
                    destination.Sell3Qt = source.Sell3Qt;
                    destination.Sell4 = source.Sell4;
                    destination.Sell4Qt = source.Sell4Qt;
                    destination.Sell5 = source.Sell5;
                    destination.Sell5Qt = source.Sell5Qt;
                    destination.Sell6 = source.Sell6;
                    destination.Sell6Qt = source.Sell6Qt;
                    destination.Sell7 = source.Sell7;
                    destination.Sell7Qt = source.Sell7Qt;
                    destination.Sell8 = source.Sell8;
                    destination.Sell8Qt = source.Sell8Qt;
                    destination.SellKasr1 = source.SellKasr1;
                    destination.SellKasr2 = source.SellKasr2;
                    destination.SellKasr3 = source.SellKasr3;
                    destination.SellKasr4 = source.SellKasr4;
                    destination.SellKasr5 = source.SellKasr5;
                    destination.SellKasr6 = source.SellKasr6;
                    destination.SellKasr7 = source.SellKasr7;
                    cpnt = 80;
                    destination.SellKasr8 = source.SellKasr8;
                    destination.SellSood1 = source.SellSood1;
                    destination.SellSood2 = source.SellSood2;
                    destination.SellSood3 = source.SellSood3;
                    destination.SellSood4 = source.SellSood4;
                    destination.SellSood5 = source.SellSood5;
                    destination.SellSood6 = source.SellSood6;
                    destination.SellSood7 = source.SellSood7;
                    destination.SellSood8 = source.SellSood8;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.T1 = source.T1;
                    destination.T2 = source.T2;
                    destination.T3 = source.T3;
                    destination.T4 = source.T4;
                    destination.T5 = source.T5;
                    destination.T6 = source.T6;
                    cpnt = 100;
                    destination.T7 = source.T7;
                    destination.T8 = source.T8;
                    destination.V2Qt = source.V2Qt;
                    destination.V3Qt = source.V3Qt;
                    destination.V4Qt = source.V4Qt;
                    destination.Width = source.Width;
                    destination.Weight = source.Weight;
                    destination.GuidGroup = source.GuidGroup;
                    destination.GuidVahed = source.GuidVahed;
                    destination.V2Guid = source.V2Guid;
                    destination.V3Guid = source.V3Guid;
                    destination.V4Guid = source.V4Guid;
                    cpnt = 120;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.OrderPoint = source.OrderPoint;
                    cpnt = 130;
                    destination.Tags = source.Tags;
                    // Splits the stored comma-joined string back into a list. A null column gives
                    // a null list, while an empty string, which the other direction writes for a
                    // null list, is passed to SplitString.
                    destination.ImageListData = source.ImageList != null ? PacketParser.Text.SplitString(source.ImageList, ",") : null;
                    // Set last, so the object is marked unchanged only when every field above was
                    // copied without an exception; on failure the log entry includes the source
                    // row as JSON.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{cpnt}//sqlite//Product=>ProductBusiness//{PacketParser.Json.ToStringJson(source)}");
                }
                return destination;
            }

            /// <summary>
            /// Both list forms go through MapperUtilities with this instance as the item mapper;
            /// the token parameter is not passed on.
            /// </summary>
            public Task<List<Product>> MapListAsync(string contextGuid, IEnumerable<ProductBusiness> source, List<Product> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ProductBusiness, Product>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ProductBusiness>> MapListAsync(string contextGuid, IEnumerable<Product> source, List<ProductBusiness> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Product, ProductBusiness>(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<ProductBusiness> GetByIdProductAsync(string idProduct, CancellationToken token, string tranName = null) => GetByIdProductAsync(idProduct, tranName);
        public Task<ProductBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null) => GetFromDatabaseAsync(guid, tranName);
        public Task<List<ProductBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName = null) => GetVariationProductAsync(prdGuid, tranName);

        /// <summary>
        /// The check runs as a stored procedure of the accounting database; the local copy has none,
        /// so no product is found at fault here.
        /// </summary>
        public Task<List<PacketParser.BusinessLayer.Models.Product.ProductGroupConflictModel>> GetAllProductGroupConflictAsync(CancellationToken token = default, string tranName = "")
            => Task.FromResult(new List<PacketParser.BusinessLayer.Models.Product.ProductGroupConflictModel>());

    }
}
