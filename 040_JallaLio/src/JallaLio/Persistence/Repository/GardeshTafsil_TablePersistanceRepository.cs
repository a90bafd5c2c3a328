/*
 * Runs stored procedures that delete and read GardeshTafsil rows, using a context fetched by
 * transaction name. Deletion walks the Tafsil Guids and runs one delete per non-null Guid. It
 * gathers results and errors into a ReturnedSaveFuncInfo instead of throwing. Retrieval sends Guid
 * lists as comma-separated strings, maps each reader row through LoadFromDataReaderAsync and
 * numbers the rows. For Production it loads product data only after the reader is closed.
 * Retrieval disposes the context only when no transaction name is given.
 */
using EntityCache.Business;
using JallaLio.Model;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Entities.DTO.Output;

namespace JallaLio.Persistence.Repository
{
    internal class GardeshTafsil_TablePersistanceRepository : GardeshTafsil_TablePersistanceRepositoryBase
    {
        public GardeshTafsil_TablePersistanceRepository(ContextHolder db) : base(db)
        {
        }
        public override async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid, Int16 tryCount, string tranName, CancellationToken token)
        {
            // The name is checked before any context is fetched, so an empty name throws rather
            // than returning a result.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            Acc_ModelContext dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName);
            try
            {
                // A null or empty Tafsil list returns an empty result without running any
                // procedure.
                if (tafsilGuid == null || !tafsilGuid.Any())
                    return ret;

                foreach (Guid? vGuid in tafsilGuid)
                {
                    // Cancellation is checked before each Guid, and deletes that already ran stay
                    // recorded. With three Guids and a cancel before the second, ret holds the
                    // first delete's result plus the cancellation error.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Null entries are skipped silently rather than counted as errors.
                    if (vGuid.HasValue)
                    {
                        List<SqlParameter> qrySqlParam = new List<SqlParameter>()
                                                             {
                                                                 new SqlParameter("@TafsilGuid", vGuid)
                                                             };
                        // Each executed delete appends its own result to ret, so ret has one entry
                        // per non-null Guid processed.
                        ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync(@"sp_Acc_GardeshTafsil_DeleteByTafsilGuid", qrySqlParam, tranName, token, commandType: CommandType.StoredProcedure));
                    }
                }
            }
            catch (OperationCanceledException ocex)
            {
                // A cancellation thrown inside a call is recorded without logging, while other
                // exceptions are logged and then recorded. Callers must inspect ret, because this
                // method does not rethrow.
                ret.AddReturnedValue(ocex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public override async Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(List<Guid> listTafsilGuid, EnSystem system, int top, DateTime? date1, DateTime? date2, List<Guid> listMoeinGuid, Guid? kolGuid, Boolean? status, string tranName, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // An empty Tafsil list returns an empty list with no query, but the finally block
                // still runs and may dispose the context.
                if (listTafsilGuid == null || listTafsilGuid.Count <= 0)
                    return new List<GardeshTafsilBusiness>();

                if (listMoeinGuid == null || listMoeinGuid.Count <= 0)
                    listMoeinGuid = new List<Guid>();

                string tafsilGuids = string.Join(",", listTafsilGuid);
                // Despite its name, this holds the Moein Guids. Two Guids g1 and g2 become
                // "g1,g2", and an empty list sends an empty string.
                string kolGuids = listMoeinGuid.Count > 0 ? string.Join(",", listMoeinGuid) : "";
                List<GardeshTafsilBusiness> ret = new List<GardeshTafsilBusiness>();
                List<SqlParameter> qrySqlParam = new List<SqlParameter>()
                                                     {
                                                         new SqlParameter("@ListTafsilGuid", tafsilGuids),
                                                         new SqlParameter("@ListMoeinGuid", kolGuids),
                                                         new SqlParameter("@Top", top)
                                                     };
                // The date parameters are added only when the dates have values and are omitted
                // otherwise.
                if (date1.HasValue) 
                    qrySqlParam.Add(new SqlParameter("@Date1", date1));
                if (date2.HasValue)
                    qrySqlParam.Add(new SqlParameter("@Date2", date2));

                using (DbDataReader dr = await dbcontext.ExecuteReaderAsync(@"sp_Acc_GetGardeshTafsil", qrySqlParam, tranName, token, commandType: CommandType.StoredProcedure))
                {
                    Int32 rowIndex = 0;
                    while (await dr.ReadAsync())
                    {
                        GardeshTafsilBusiness p = await LoadFromDataReaderAsync(dr, system);
                        // RowIndex is 1-based in reader order, so the third row read gets 3.
                        p.RowIndex = ++rowIndex;
                        ret.Add(p);
                    }
                    // The reader is closed before the product step, so SetPrdAsync runs only after
                    // every row has been mapped.
                    dr.Close();

                    // The SetPrdAsync calls for all rows start together and are awaited as one
                    // group, so a failure in any of them faults the whole call.
                    if (system == EnSystem.Production)
                        await Task.WhenAll(ret.Select(p => p.SetPrdAsync(system)));

                    return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike DeleteRangeAsync, errors here are logged and rethrown to the caller.
                throw;
            }
            finally
            {
                // A context fetched without a transaction name belongs to this call and is
                // disposed here. A named context is left open for the rest of its transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// setProduct defaults to false and is passed only to SetPrdGuidAsync. Callers in this
        /// class never set it, so product loading there depends on that default.
        /// </summary>
        private async Task<GardeshTafsilBusiness> LoadFromDataReaderAsync(DbDataReader dr, EnSystem system, Boolean setProduct = false)
        {
            GardeshTafsilBusiness obj = new GardeshTafsilBusiness(ContextGuid);
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // The Guid is generated for each row and is not read from the reader, so the same
                // row read twice gets two different Guids.
                obj.Guid = Guid.NewGuid();
                if (dr["Date"] != DBNull.Value) obj.Date = (DateTime)dr["Date"];
                if (dr["ASGuid"] != DBNull.Value) obj.AsGuid = new Guid?((Guid)dr["ASGuid"]);
                // ASTYPE is converted through its string form with ParseToShort instead of a
                // direct cast.
                if (dr["ASTYPE"] != DBNull.Value) obj.AsType = dr["ASTYPE"].ToString().ParseToShort();
                if (dr["DEBIT"] != DBNull.Value) obj.Debit = (decimal)dr["DEBIT"];
                if (dr["CREDIT"] != DBNull.Value) obj.Credit = (decimal)dr["CREDIT"];
                if (dr["UserGuid"] != DBNull.Value) obj.UGuid = (Guid)dr["UserGuid"];
                if (dr["SANADNO"] != DBNull.Value) obj.SanadNO = (Int32)dr["SANADNO"];
                if (dr["SANADST"] != DBNull.Value) obj.SanadSt = (Int32)dr["SANADST"];
                if (dr["MoeinGuid"] != DBNull.Value) obj.MoeinGuid = (Guid)dr["MoeinGuid"];
                if (dr["TafsilGuid"] != DBNull.Value) obj.TafsilGuid = new Guid?((Guid)dr["TafsilGuid"]);
                if (dr["ID2"] != DBNull.Value) obj.Id2 = (Int32)dr["ID2"];
                if (dr["QT"] != DBNull.Value) obj.QT = (decimal)dr["QT"];
                if (dr["Price"] != DBNull.Value) obj.Price = (decimal)dr["Price"];
                if (dr["QT2"] != DBNull.Value) obj.QT2 = (decimal)dr["QT2"];
                if (dr["RDiscount"] != DBNull.Value) obj.Discount = (decimal)dr["RDiscount"];
                if (dr["RBazaryab"] != DBNull.Value) obj.Bazaryab = (decimal)dr["RBazaryab"];
                if (dr["Serial"] != DBNull.Value) obj.Serial = dr["Serial"].ToString();
                if (dr["SanadDesc"] != DBNull.Value) obj.SanadDesc = dr["SanadDesc"].ToString();
                if (dr["RDesc"] != DBNull.Value) obj.RowDesc = dr["RDesc"].ToString();

                // The product Guid is set through an awaited method that also receives the system
                // and setProduct flag, not by plain assignment.
                if (dr["PRDGuid"] != DBNull.Value)
                    await obj.SetPrdGuidAsync(new Guid?((Guid)dr["PRDGuid"]), system, setProduct);

                if (dr["DPTGuid"] != DBNull.Value) obj.DepotGuid = new Guid?((Guid)dr["DPTGuid"]);
                if (dr["VGuid"] != DBNull.Value) obj.VGuid = new Guid?((Guid)dr["VGuid"]);
                if (dr["DateMoaser"] != DBNull.Value) obj.DateMoaser = (DateTime)dr["DateMoaser"];
                if (dr["DecimalGuid"] != DBNull.Value) obj.DecimalGuid = (Guid?)dr["DecimalGuid"];
                if (dr["DecimalPrice"] != DBNull.Value) obj.DecimalPrice = (decimal)dr["DecimalPrice"];
                if (dr["DecimalQT"] != DBNull.Value) obj.DecimalQt = (decimal)dr["DecimalQT"];
            }
            catch (Exception ex)
            {
                // A mapping failure, such as a column with an unexpected type, is logged and
                // rethrown, which aborts the whole retrieval.
                Log.Error(ex, "");
                throw;
            }
            return obj;
        }
    }
}
