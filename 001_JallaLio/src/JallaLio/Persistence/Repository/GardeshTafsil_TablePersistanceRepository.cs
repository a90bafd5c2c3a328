/*
 * Reads and deletes per-tafsil ledger movement rows through stored procedures, on a database
 * context fetched by transaction name from the holder passed to the base class. Deletion calls a
 * delete procedure once for each tafsil id and gathers every outcome and error into a
 * ReturnedSaveFuncInfo instead of throwing. Reading sends comma-joined id lists, a row limit and
 * optional dates to a query procedure, then turns each row into a GardeshTafsilBusiness through
 * LoadFromDataReaderAsync. That helper builds the object with GardeshTafsilBusiness.FactoryAsync
 * and then copies over every column that is not DBNull. The read path logs and rethrows errors,
 * and it disposes the context only when no transaction name was given.
 */
using System.Collections.Generic;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser;
using EntityCache.Business;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Threading;
using JallaLio.Model;

namespace JallaLio.Persistence.Repository
{
    internal class GardeshTafsil_TablePersistanceRepository : GardeshTafsil_TablePersistanceRepositoryBase
    {
        public GardeshTafsil_TablePersistanceRepository(ContextHolder db) : base(db)
        {

        }

        public override async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid
            , string tranName, CancellationToken token)
        {
            // Deletion needs a named transaction, so a null or empty name throws before any
            // context is fetched.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            using (var mon = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)context;
                try
                {
                    // A null or empty id list gives back an empty result, and no procedure is run.
                    if (tafsilGuid == null || !tafsilGuid.Any())
                        return ret;

                    foreach (var item in tafsilGuid)
                    {
                        // Cancellation is checked once per id, so deletes that already ran stay in
                        // the transaction while the returned result carries the cancellation
                        // error.
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Null ids are skipped, so a list of [id, null, id] runs the procedure
                        // twice.
                        if (item == null) continue;
                        var param = new List<SqlParameter>()
                        {
                            new SqlParameter("@TafsilGuid", item)
                        };
                        // Each procedure result is merged into ret, so one failing id does not
                        // stop the ids after it.
                        ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync("sp_Acc_GardeshTafsil_DeleteByTafsilGuid", param, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // A cancellation is recorded in the result without being logged, unlike the
                    // general case below.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    // Any other error is logged and then stored in the result, so the caller sees
                    // a failed ReturnedSaveFuncInfo and no exception.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public override async Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(List<Guid> listTafsilGuid, EnSystem system, int top, DateTime? date1,
            DateTime? date2, List<Guid> listMoeinGuid, Guid? kolGuid
            , bool? status, string tranName, CancellationToken token)
        {
            using (var mon = new JaegerMonitor())
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)context;
                try
                {
                    // An empty tafsil list returns no rows without running the query, but the
                    // finally block still disposes a context that has no transaction name.
                    if (listTafsilGuid == null || listTafsilGuid.Count <= 0)
                        return new List<GardeshTafsilBusiness>();

                    if (listMoeinGuid == null || listMoeinGuid.Count <= 0)
                        listMoeinGuid = new List<Guid>();

                    // Guids are joined in their default hyphenated form, so two ids become
                    // "id1,id2" for the procedure to split.
                    string listTafsilGuidAsPrm = string.Join(",", listTafsilGuid);
                    // An absent moein filter is sent as an empty string.
                    string listMoeinGuidAsPrm = listMoeinGuid.Count > 0 ? string.Join(",", listMoeinGuid) : "";

                    var ret = new List<GardeshTafsilBusiness>();
                    var param = new List<SqlParameter>
                        {
                            new SqlParameter("@ListTafsilGuid", listTafsilGuidAsPrm),
                            new SqlParameter("@ListMoeinGuid", listMoeinGuidAsPrm),
                            new SqlParameter("@Top", top)
                        };

                    // Dates are added only when present, so a missing date leaves the procedure's
                    // own default for that bound.
                    if (date1.HasValue)
                        param.Add(new SqlParameter("@Date1", date1));
                    if (date2.HasValue)
                        param.Add(new SqlParameter("@Date2", date2));

                    using (var dr = await dbcontext.ExecuteReaderAsync("sp_Acc_GetGardeshTafsil", param, tranName, token).ConfigureAwait(false))
                    {
                        // RowIndex is 1-based and follows reader order, so the third row read gets
                        // 3.
                        var rowIndex = 0;
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // Passing true asks the factory to load tafsil data for every row.
                            var itm = await LoadFromDataReaderAsync(dr, system, true, tranName, token).ConfigureAwait(false);
                            itm.RowIndex = ++rowIndex;
                            ret.Add(itm);
                        }
                        dr.Close();
                        return ret;
                    }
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
                finally
                {
                    // A context with a transaction name belongs to that transaction and stays
                    // open; only a context fetched without a name is disposed here.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        private async Task<GardeshTafsilBusiness> LoadFromDataReaderAsync(DbDataReader dr, EnSystem system, bool loadTafsil, string tranName, CancellationToken token)
        {
            using (var jmon = new JaegerMonitor())
            {
                try
                {
                    // These defaults (Guid.Empty and 0) are passed to the factory when the
                    // matching columns are null.
                    Guid asGuid = Guid.Empty;
                    Int16 astype = 0;
                    Guid prdGuid = Guid.Empty;
                    if (dr["ASGuid"] != DBNull.Value)
                        asGuid = (Guid)dr["ASGuid"];
                    if (dr["ASTYPE"] != DBNull.Value)
                        astype = Utilities.ParseToShort(dr["ASTYPE"].ToString(), 0);
                    if (dr["PRDGuid"] != DBNull.Value)
                        prdGuid = (Guid)dr["PRDGuid"];

                    // ContextGuid comes from the base class and ties the new object to the same
                    // database context.
                    var ret = await GardeshTafsilBusiness.FactoryAsync(ContextGuid, system, prdGuid, asGuid, astype, loadTafsil, tranName, token).ConfigureAwait(false);

                    // A null column leaves whatever value the factory set for that property.
                    if (dr["TafsilGuid"] != DBNull.Value)
                        ret.TafsilGuid = (Guid)dr["TafsilGuid"];
                    if (dr["Date"] != DBNull.Value)
                        ret.Date = (DateTime)dr["Date"];
                    if (dr["DEBIT"] != DBNull.Value)
                        ret.Debit = (decimal)(dr["DEBIT"]);
                    if (dr["CREDIT"] != DBNull.Value)
                        ret.Credit = (decimal)(dr["CREDIT"]);
                    if (dr["UserGuid"] != DBNull.Value)
                        ret.UGuid = (Guid)dr["UserGuid"];
                    if (dr["SANADNO"] != DBNull.Value)
                        ret.SanadNO = (int)dr["SANADNO"];
                    if (dr["SANADST"] != DBNull.Value)
                        ret.SanadSt = (int)dr["SANADST"];
                    if (dr["MoeinGuid"] != DBNull.Value)
                        ret.MoeinGuid = (Guid)dr["MoeinGuid"];
                    if (dr["ID2"] != DBNull.Value)
                        ret.Id2 = (int)dr["ID2"];
                    // The unboxing cast needs QT to come back as decimal; another SQL numeric type
                    // would throw InvalidCastException. The value is then narrowed to float.
                    if (dr["QT"] != DBNull.Value)
                        ret.QT = (float)(decimal)(dr["QT"]);
                    if (dr["Price"] != DBNull.Value)
                        ret.Price = (decimal)(dr["Price"]);
                    if (dr["QT2"] != DBNull.Value)
                        ret.QT2 = (float)(decimal)(dr["QT2"]);
                    if (dr["RDiscount"] != DBNull.Value)
                        ret.Discount = (decimal)(dr["RDiscount"]);
                    if (dr["RBazaryab"] != DBNull.Value)
                        ret.Bazaryab = (decimal)(dr["RBazaryab"]);
                    if (dr["Serial"] != DBNull.Value)
                        ret.Serial = dr["Serial"].ToString();
                    if (dr["SanadDesc"] != DBNull.Value)
                        ret.SanadDesc = dr["SanadDesc"].ToString();
                    if (dr["RDesc"] != DBNull.Value)
                        ret.RowDesc = dr["RDesc"].ToString();
                    if (dr["DPTGuid"] != DBNull.Value)
                        ret.DepotGuid = (Guid)dr["DPTGuid"];
                    if (dr["VGuid"] != DBNull.Value)
                        ret.VGuid = (Guid)dr["VGuid"];
                    if (dr["DateMoaser"] != DBNull.Value)
                        ret.DateMoaser = (DateTime)dr["DateMoaser"];
                    if (dr["DecimalGuid"] != DBNull.Value)
                        ret.DecimalGuid = (Guid)dr["DecimalGuid"];
                    if (dr["DecimalPrice"] != DBNull.Value)
                        ret.DecimalPrice = (decimal)(dr["DecimalPrice"]);
                    // DecimalQT is also unboxed as decimal and then widened to double.
                    if (dr["DecimalQT"] != DBNull.Value)
                        ret.DecimalQt = (double)(decimal)(dr["DecimalQT"]);

                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two message texts are turned into OperationCanceledException, which
                    // skips logging; any other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }
    }

}
