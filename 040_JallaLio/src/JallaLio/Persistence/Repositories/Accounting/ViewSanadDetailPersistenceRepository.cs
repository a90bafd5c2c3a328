/*
 * Reads, deletes and inserts sanad detail rows through stored procedures. GetAllSanadDetailsAsync
 * runs a reader, maps each row with LoadDetails and sorts the list by Ordinal.
 * RemoveAutoArticlesAsync deletes rows by AsGuid and AsType, and SaveRangeAsync inserts one row
 * per detail of a master sanad. Each public method gets a context from dbContext under tranName
 * and disposes it only when tranName is null or empty. Read failures are logged and rethrown,
 * while write failures are put into the returned ReturnedSaveFuncInfo and not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Model;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using EntityCache.Business;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class ViewSanadDetailPersistenceRepository : ViewSanadDetailPersistenceRepositoryBase
    {
        public ViewSanadDetailPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Returns every detail row for one sanad number, sorted by Ordinal; returns an empty list
        /// when the procedure yields no rows.
        /// </summary>
        public override async Task<List<WebSanad_Det>> GetAllSanadDetailsAsync(int sanadNo,
            CancellationToken token, string tranName = "")
        {

            List<WebSanad_Det> res = new List<WebSanad_Det>();
            BaseModelContext c = await dbContext.GetContextAsync(tranName: tranName, timeout: 60000);
            try
            {
                var parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadNo", sanadNo)
                };
                
                // The command gets its own timeout argument of 30, separate from the 60000 passed
                // when the context was obtained.
                using (DbDataReader dr = await c.ExecuteReaderAsync("sp_Acc_ViewSanadDetail_SelectRow_SanadNO", parameters,tranName, token, CommandType.StoredProcedure, 30))
                {
                    while (await dr.ReadAsync())
                    {
                        res.Add(LoadDetails(dr, token));
                    }
                    dr.Close();
                    // Sorting happens here, so the order the procedure returns rows in does not
                    // matter; OrderBy is stable, so rows with equal Ordinal keep their reader
                    // order.
                    res = res.OrderBy(p=>p.Ordinal).ToList();
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // The rethrow keeps the original stack trace, and the finally block still runs
                // before the exception leaves the method.
                throw;
            }
            finally
            {

                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }
        /// <summary>
        /// Copies one reader row into a new WebSanad_Det. Each column is checked for DBNull first,
        /// and a null column leaves that property at its default. The casts unbox directly, so
        /// column types must match exactly: for example, SanadST must arrive as a short before it
        /// becomes SanadSt, and an int would throw InvalidCastException, which is logged and
        /// rethrown.
        /// </summary>
        private WebSanad_Det LoadDetails(DbDataReader dr, CancellationToken token)
        {
          
            WebSanad_Det res = new WebSanad_Det();
            try
            {

                if (dr["DateM"] != DBNull.Value)
                {

                    res.DateM = (DateTime)dr["DateM"];
                }
                if (dr["Description"] != DBNull.Value)
                {

                    // The Description column is stored in RowDesc.
                    res.RowDesc = dr["Description"].ToString();
                }
                if (dr["Debit"] != DBNull.Value)
                {

                    res.Debit = (decimal)dr["Debit"];
                }
                if (dr["Credit"] != DBNull.Value)
                {

                    res.Credit = (decimal)dr["Credit"];
                }
                if (dr["SanadNO"] != DBNull.Value)
                {

                    res.SanadNo = (int)dr["SanadNO"];
                }
                if (dr["SanadST"] != DBNull.Value)
                {

                    res.SanadST = (SanadSt)(short)dr["SanadST"];
                }
                if (dr["GUID"] != DBNull.Value)
                {

                    res.Guid = (Guid)dr["GUID"];
                }
                if (dr["QT"] != DBNull.Value)
                {

                    res.Qt = (decimal)dr["QT"];
                }
                if (dr["MoeinGuid"] != DBNull.Value)
                {

                    res.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {

                    res.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {

                    res.CashierGuid = (Guid)dr["CashierGuid"];
                }
                if (dr["AsGuid"] != DBNull.Value)
                {

                    res.AsGuid = ((Guid)dr["AsGuid"]);
                }
                // SanadGuid is copied from the row's own GUID column. This must come after Guid is
                // read, otherwise it would copy the default value.
                res.SanadGuid = res.Guid;

               

                if (dr["ASType"] != DBNull.Value)
                {

                    // Goes through short before the enum cast, for the same exact-type reason as
                    // SanadST.
                    res.AsType = (Document)(short)dr["ASType"];
                }
                if (dr["Ordinal"] != DBNull.Value)
                {

                    res.Ordinal = (int)dr["Ordinal"];
                }

                if (dr["DecimalGuid"] != DBNull.Value)
                {

                    res.DecimalGuid = ((Guid)dr["DecimalGuid"]);
                }
                if (dr["Serial"] != DBNull.Value)
                {
                    res.Serial = dr["Serial"].ToString();
                }
                if (dr["TafsilGuid2"] != DBNull.Value)
                {
                    res.TafsilGuid2 = ((Guid)dr["TafsilGuid2"]);
                }
                if (dr["TafsilGuid3"] != DBNull.Value)
                {
                    res.TafsilGuid3 = ((Guid)dr["TafsilGuid3"]);
                }
                if (dr["TafsilGuid4"] != DBNull.Value)
                {
                    res.TafsilGuid4 = ((Guid)dr["TafsilGuid4"]);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return res;
        }
        /// <summary>
        /// Deletes every detail row matching asGuid and asType in one procedure call. The outcome,
        /// or any exception, is recorded in the returned object.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAutoArticlesAsync(Document asType, Guid asGuid,
            IEnumerable<Sanad_DetBusiness> containsItems, string tranName, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            BaseModelContext c = await dbContext.GetContextAsync(tranName: tranName, timeout: 60000);
            try
            {

                var parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@AsGuid", asGuid),
                    new SqlParameter("@AsType", (short)asType)
                   
                };

               // The command timeout is 1800, far above the 30 used for reading.
               ret.AddReturnedValue(await  c.ExecuteNoneQueryAsync("sp_Acc_ViewSanadDetail_RemoveRange", parameters,tranName, token,"",
                    CommandType.StoredProcedure, 1800));
                // Cancellation is checked only after the delete has run. Because the catch below
                // swallows it, a cancellation shows up as an exception inside ret.
                token.ThrowIfCancellationRequested();

            }
            catch (Exception ex)
            {
                // Nothing is rethrown, so callers must inspect ret to learn that the delete
                // failed.
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return ret;

        }
        /// <summary>
        /// Inserts one row per detail of sanadMaster, passing header values (date, number, status,
        /// user) together with each item's own values.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string caller, SanadBusiness sanadMaster,
            string tranName, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            
            BaseModelContext c = await dbContext.GetContextAsync(tranName: tranName, timeout: 60000);
            try
            {
                // A null master or an empty detail list returns an empty result. The finally block
                // still disposes the context obtained above.
                if (sanadMaster == null)
                {
                    return res;
                }

                if (sanadMaster.ListSanad_Det?.Any() != true)
                {
                    return res;
                }
                foreach (Sanad_DetBusiness item in sanadMaster.ListSanad_Det)
                {
                 
                    // The sanad number is fetched only when a NaghdOrAval item is met while the
                    // number is not positive. It is written back to the master, so the rest of the
                    // loop uses it.
                    if (item.AsType == Document.NaghdOrAval && sanadMaster.SanadNo<=0)
                    {

                        sanadMaster.SanadNo =await sanadMaster.GetSanadNoAsync(token,tranName);
                    }

                    // RowDesc is sent twice, as both @desc and @rowDesc. The @cashierGuid value
                    // comes from the master's UserGuid.
                    var parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@date", sanadMaster.DateM),
                    new SqlParameter("@desc", item.RowDesc),
                    new SqlParameter("@asType", (short)item.AsType),
                    new SqlParameter("@debit", item.Debit),
                    new SqlParameter("@credit", item.Credit),
                    new SqlParameter("@sanadNo", sanadMaster.SanadNo),
                    new SqlParameter("@sanadSt", (short)sanadMaster.SanadSt),
                    new SqlParameter("@guid", item.Guid),
                    new SqlParameter("@qt", item.Qt),
                    new SqlParameter("@rowDesc", item.RowDesc),
                    new SqlParameter("@moeinGuid", item.MoeinGuid),
                     new SqlParameter("@cashierGuid",sanadMaster.UserGuid),

                      };


                    // Optional link: when DecimalGuid is null or Guid.Empty, the parameter is left
                    // out entirely rather than sent as empty.
                    if (item.DecimalGuid != null && item.DecimalGuid!= Guid.Empty)
                    {

                        parameters.Add(new SqlParameter("@decimalGuid", item.DecimalGuid));
                    }
                  
                    // Same rule as DecimalGuid for TafsilGuid.
                    if (item.TafsilGuid != null && item.TafsilGuid != Guid.Empty)
                    {

                        parameters.Add(new SqlParameter("@tafsilGuid", item.TafsilGuid));


                    }
                   
                    // AsGuid is mandatory. The throw happens mid-loop, so rows inserted earlier in
                    // this call have already been executed, and the exception ends up in res
                    // through the catch below.
                    if (item.AsGuid == Guid.Empty)
                    {

                        throw new ArgumentException("asGuid is not valid!");
                    }

                    parameters.Add(new SqlParameter("@asGuid", item.AsGuid));

                    res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Acc_ViewSanadDetail_Insert", parameters, tranName, token,"",
                        CommandType.StoredProcedure, 1800));
                   
                    // Cancellation is checked after each insert, so a cancel stops before the next
                    // row.
                    token.ThrowIfCancellationRequested();
                }

            }
            catch (Exception ex)
            {
                // The exception is logged with a fixed label and then recorded in res instead of
                // being rethrown.
                WebErrorLog.Instance.StartLog(ex, "sp_VSanadDetail_Insert ");
                res.AddReturnedValue(ex);
             
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }
        


    }

}
