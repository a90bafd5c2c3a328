/*
 * Stores and reads TozieList headers through a database context taken from the ContextHolder by
 * transaction name, and hands their detail rows to a TozieListDetailsPersistenceRepository built
 * on the same holder. SaveAsync and RemoveAsync demand a transaction name; other failures in them
 * are logged and added to the returned ReturnedSaveFuncInfo. The read methods log and rethrow, and
 * dispose the context themselves when no transaction name is given. Saving writes the header, then
 * deletes every detail row for that Guid and saves the current list again. A nested mapper copies
 * the header fields in both directions, and a stored procedure feeds the report rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.TozieListDetail;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Core.Repository.Accounting.TozieListDetail;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core.Repository.Accounting.TozieList;
using JallaLio.Entities.Accounting.TozieLists;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories.Accounting.TozieLists
{
    internal class TozieListPersistenceRepository :
        PersistenceRepository<TozieListBusiness, TozieList>,
        ITozieListRepository
    {





        /// <summary>
        /// Built on the same ContextHolder as this repository, so detail calls given the same
        /// tranName resolve their context from the same holder as the header calls.
        /// </summary>
        private TozieListDetailsPersistenceRepository _detRepo;

        /// <summary>
        /// Both flags are true, and the mapper copies Status and Modified in each direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }



        /// <summary>
        /// One mapper instance serves both directions because it implements both async mapper
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<Entities.Accounting.TozieLists.TozieList, TozieListBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<TozieListBusiness, Entities.Accounting.TozieLists.TozieList> MapToDatabase => Mapper;

        public override IItemMapper<Entities.Accounting.TozieLists.TozieList, TozieListBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// Set to null by Dispose, so after disposal MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public TozieListPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new TozieListDetailsPersistenceRepository(db);
        }






        /// <summary>
        /// The IsDisposed check makes repeat calls do nothing. The flag is set before base.Dispose
        /// runs, so an exception from the base still leaves the object marked disposed; that
        /// exception is logged and swallowed.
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

                Serilog.Log.Error(ex, "");
            }
        }


        /// <summary>
        /// An empty tranName throws before any work. SingleOrDefaultAsync throws if two headers
        /// share the Guid; that exception is caught and added to the result. When no header is
        /// found, the empty result returns at once and the details are left untouched.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token = default, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            var res = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {

                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var entity = await dbcontext.TozieList
                        .SingleOrDefaultAsync(p => p.Guid == guid, token);

                if (entity == null)
                    return res;

                // This only marks the entity for deletion in the context; no save call is made
                // here.
                dbcontext.TozieList.Remove(entity);
                // Details are removed by the header's Guid, and their outcome is merged into the
                // same result.
                res.AddReturnedValue(await _detRepo.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        public async Task<IEnumerable<TozieListRepostBusiness>> GetAllReportAsync(CancellationToken token = default, string tranName = "")
        {
            // The context is obtained before the try block, so a failure here propagates without
            // being logged.
            BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName);
            try
            {
                List<TozieListRepostBusiness> list = new List<TozieListRepostBusiness>();
                var dr = await dbcontext.ExecuteReaderAsync("sp_Acc_TozieList_GetAll", commandType: CommandType.StoredProcedure, transName: tranName, token: token);
                while (await dr.ReadAsync())
                {
                    list.Add(LoadData(dr, token));
                }

                dr.Close();
                // Rows whose Guid column was NULL keep Guid.Empty in LoadData and are dropped
                // here. For example, a summary row with no Guid never reaches the caller.
                return list?.Where(q => q.Guid != Guid.Empty);
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With a named transaction the context is left open for later calls that share
                // that name; only an unnamed, per-call context is disposed.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }


        }
        /// <summary>
        /// Each column is checked for DBNull, so NULL values leave the property at its default. The
        /// casts unbox directly, so the column types must match exactly: Number must be int and
        /// SellSum decimal, and a bigint Number would throw InvalidCastException. A column missing
        /// from the result set makes the name indexer throw. Either exception is logged and
        /// rethrown.
        /// </summary>
        private TozieListRepostBusiness LoadData(System.Data.Common.DbDataReader dr, CancellationToken token = default)
        {
            try
            {
                TozieListRepostBusiness ret = new TozieListRepostBusiness(ContextGuid);
                if (dr["Guid"] != DBNull.Value)
                    ret.Guid = (Guid)dr["Guid"];

                if (dr["Number"] != DBNull.Value)
                    ret.Number = (int)dr["Number"];

                if (dr["DateM"] != DBNull.Value)
                    ret.DateM = (DateTime)dr["DateM"];

                if (dr["DriverName"] != DBNull.Value)
                    ret.DriverName = (dr["DriverName"]).ToString();

                if (dr["DriverMobile1"] != DBNull.Value)
                    ret.DriverMobile1 = (dr["DriverMobile1"]).ToString();

                if (dr["DriverMobile2"] != DBNull.Value)
                    ret.DriverMobile2 = (dr["DriverMobile2"]).ToString();

                if (dr["CarNumber"] != DBNull.Value)
                    ret.CarNumber = (dr["CarNumber"]).ToString();

                if (dr["Description"] != DBNull.Value)
                    ret.Description = (dr["Description"]).ToString();
                if (dr["CashierGuid"] != DBNull.Value)
                    ret.CashierGuid = (Guid)dr["CashierGuid"];

                if (dr["CashierName"] != DBNull.Value)
                    ret.CashierName = (dr["CashierName"]).ToString();
                if (dr["SellCount"] != DBNull.Value)
                    ret.SellCount = (int)dr["SellCount"];

                if (dr["SellSum"] != DBNull.Value)
                    ret.SellSum = (decimal)dr["SellSum"];

                if (dr["BackSellCount"] != DBNull.Value)
                    ret.BackSellCount = (int)dr["BackSellCount"];

                if (dr["BackSellSum"] != DBNull.Value)
                    ret.BackSellSum = (decimal)dr["BackSellSum"];

                if (dr["ReceptionCount"] != DBNull.Value)
                    ret.ReceptionCount = (int)dr["ReceptionCount"];

                if (dr["ReceptionSum"] != DBNull.Value)
                    ret.ReceptionSum = (decimal)dr["ReceptionSum"];


                return ret;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Reads the single row with the highest Number and adds one. If the highest is 41 the
        /// result is 42, and an empty table yields 1.
        /// </summary>
        public async Task<int> GetNextNumberAsync(CancellationToken token = default, string tranName = "")
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();

            try
            {
                var last = await
                            (from x in dbcontext.TozieList
                             orderby x.Number descending
                             select x).Take(1)
                             .SingleOrDefaultAsync(token);

                return (last?.Number ?? 0) + 1;
            }
            catch (ThreadAbortException)
            {
                throw;

            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }


        }

        /// <summary>
        /// The header and its details are written through the context for tranName, so an empty
        /// name is rejected up front.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TozieListBusiness item, short tryCount, CancellationToken token = default, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // A Guid is assigned before mapping so the header and the detail rows saved below
                // share the same key.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();

                var entity = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                // AddOrUpdateAsync is keyed on the entity Guid, so saving an existing list
                // overwrites its header instead of adding a second one.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, entity.Guid));
                // Details are replaced wholesale. The old rows are removed first, then the current
                // DetailList is saved; doing it the other way round would delete the rows just
                // written. A null DetailList passes null to SaveAsync.
                ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
                ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList?.ToList(), item.Guid, tryCount, token, tranName));

            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// Returns null when no header matches. Otherwise the header is mapped first, and its Guid
        /// is then used to load the detail rows into the business object.
        /// </summary>
        public override async Task<TozieListBusiness> GetAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                var entity = await dbcontext.TozieList.FirstOrDefaultAsync(x => x.Guid == guid, token);

                if (entity == null)
                    return null;

                var ret = await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token);
                var dl = await _detRepo.GetAllAsync(ret.Guid, token, tranName);
                await ret.AddRangeToListSanadAsync(dl, false);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;

            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // As in the other reads, only a context opened without a transaction name is
                // disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }


        }

        /// <summary>
        /// Copies only the scalar header fields; the detail list is never mapped here and is
        /// handled through _detRepo instead.
        /// </summary>
        private class mapper : IItemAsyncMapper<TozieListBusiness, TozieList>, IItemAsyncMapper<TozieList, TozieListBusiness>
        {
            public Task<TozieList> MapAsync(string contextGuid, TozieListBusiness source, TozieList destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source produces a completed task whose result is null.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is reused and its fields are overwritten; otherwise a
                    // new entity is created.
                    if (destination == null)
                        destination = new TozieList();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.DriverName = source.DriverName;
                    destination.DriverMobile1 = source.DriverMobile1;
                    destination.DriverMobile2 = source.DriverMobile2;
                    destination.CarNumber = source.CarNumber;
                    destination.Description = source.Description;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);

            }

            public Task<TozieListBusiness> MapAsync(string contextGuid, TozieList source, TozieListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The new business object is created with the caller's contextGuid.
                    if (destination == null)
                        destination = new TozieListBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.DriverName = source.DriverName;
                    destination.DriverMobile1 = source.DriverMobile1;
                    destination.DriverMobile2 = source.DriverMobile2;
                    destination.CarNumber = source.CarNumber;
                    destination.Description = source.Description;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;


                    // ChangeStatus is set to None so an object just read from the database counts
                    // as unchanged.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping delegates to MapperUtilities, which receives this mapper to convert
            /// each item.
            /// </summary>
            public Task<List<TozieList>> MapListAsync(string contextGuid, IEnumerable<TozieListBusiness> source, List<TozieList> destination = null, string tranName = "", CancellationToken token = default)
            {

                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TozieListBusiness>> MapListAsync(string contextGuid, IEnumerable<TozieList> source, List<TozieListBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {

                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            }
        }
    }
}
