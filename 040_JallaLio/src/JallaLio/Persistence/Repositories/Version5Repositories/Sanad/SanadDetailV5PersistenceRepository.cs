/*
 * Reads, deletes and inserts the detail rows of an accounting document (a sanad) through stored
 * procedures, and turns reader rows into WebSanad_Det objects. Each new instance registers itself
 * in a static dictionary keyed by its context's Guid, and GetInstance looks it up there. Every
 * data method gets a context from DatabaseContext.GetContextAsync(tranName) and disposes it only
 * when tranName is null or empty, so calls that share a named transaction reuse the caller's
 * context. Read methods log and rethrow errors, while write methods record them in the returned
 * ReturnedSaveFuncInfo. Save_ListAsync first deletes a document's existing rows and then saves
 * each non-zero row through SaveAsync.
 */
using System.Collections.Concurrent;
using JallaLio.Entities;
using JallaLio.Mapper;
using JallaLio.Mapping;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.WebApp.Schema.EntityCache.Contracts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using EntityCache.WebApp.Schema.PersistenceInterfaces;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Interfaces;
using PacketParser.Mapping;
using PacketParser.ServerInformation;
using PacketParser.Utilities;
using Serilog;
using IItemMapper = JallaLio.Mapping.IItemMapper;
using BaseModelContext = JallaLio.Model.BaseModelContext;
using System.Security.Cryptography.X509Certificates;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Sanad
{
    public partial class SanadDetailV5PersistenceRepository : ISanad_DetRepository
    {
        /// <summary>
        /// Static, so every instance shares one registry keyed by context Guid. Because the
        /// constructor uses TryAdd, the first instance registered for a Guid stays in place and a
        /// later one with the same Guid is not stored. Dispose does not remove entries.
        /// </summary>
        private static ConcurrentDictionary<string, SanadDetailV5PersistenceRepository> _instance =
            new ConcurrentDictionary<string, SanadDetailV5PersistenceRepository>();

        /// <summary>
        /// Set once by Dispose and exposed through IsDisposed. Nothing else in this class reads it.
        /// </summary>
        private bool _isDisposed;

        public WebContextHolder Context => DatabaseContext.Context;

        public ContextHolder DatabaseContext { get; private set; }

        public SanadDetailV5PersistenceRepository(ContextHolder dbContext)
        {
            // The instance is registered before DatabaseContext is assigned on the next line.
            // dbContext.Context must be non-null, or this line throws before anything is stored.
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }

        /// <summary>
        /// Returns null when no instance is registered for contextGuid. A null key makes
        /// ConcurrentDictionary throw ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static SanadDetailV5PersistenceRepository GetInstance(string contextGuid)
        {

            SanadDetailV5PersistenceRepository retVal = null;
            try
            {
                _instance.TryGetValue(contextGuid, out var temp);
                retVal = temp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return retVal;
        }




        public IItemAsyncMapper<Sanad_Det, Sanad_DetBusiness> MapFromDatabase { get; }
        public IItemAsyncMapper<Sanad_DetBusiness, Sanad_Det> MapToDatabase { get; }


        /// <summary>
        /// Builds one row from the reader of sp_SanadDet_SelectRowSByOrder. A column is copied only
        /// when it is not DBNull, so missing values keep their defaults. The debit and credit
        /// account pairs go into locals first, and the code then picks the side that is not the
        /// master account.
        /// </summary>
        private WebSanad_Det LoadData(DbDataReader dr, Guid masterMoeinGuid, Guid masterTafsilGuid)
        {
            var row = new WebSanad_Det();
            try
            {
                var creditTafsilGuid = Guid.Empty;
                var creditMoeinGuid = Guid.Empty;
                var debitTafsilGuid = Guid.Empty;
                var debitMoeinGuid = Guid.Empty;

                // ID is parsed from its string form through Utilities.ParseToInt rather than
                // unboxed.
                if (dr["ID"] != DBNull.Value)
                    row.ID = Utilities.ParseToInt(dr["ID"].ToString());

                if (dr["SanadGuid"] != DBNull.Value)
                    row.SanadGuid = (Guid)dr["SanadGuid"];

                if (dr["SanadType"] != DBNull.Value)
                    row.AsType = (Document)dr["SanadType"];

                if (dr["Debit"] != DBNull.Value)
                    row.Debit = (decimal)dr["Debit"];

                if (dr["Credit"] != DBNull.Value)
                    row.Credit = (decimal)dr["Credit"];

                if (dr["Description"] != DBNull.Value)
                    row.Description = dr["Description"].ToString();

                if (dr["GUID"] != DBNull.Value)
                    row.Guid = (Guid)dr["GUID"];

                if (dr["DebitMoeinGuid"] != DBNull.Value)
                    debitMoeinGuid = (Guid)dr["DebitMoeinGuid"];

                if (dr["DebitTafsilGuid"] != DBNull.Value)
                    debitTafsilGuid = (Guid)dr["DebitTafsilGuid"];

                if (dr["CreditMoeinGuid"] != DBNull.Value)
                    creditMoeinGuid = (Guid)dr["CreditMoeinGuid"];

                if (dr["CreditTafsilGuid"] != DBNull.Value)
                    creditTafsilGuid = (Guid)dr["CreditTafsilGuid"];

                if (dr["CashierGuid"] != DBNull.Value)
                    row.CashierGuid = (Guid)dr["CashierGuid"];

                // With no master Moein, the side is chosen from the amount alone: Debit > 0 takes
                // the debit pair, and any other value, zero included, takes the credit pair. For
                // example, Debit 500 and Credit 0 gives the debit accounts. The LossGain and Acc1
                // blocks below can still overwrite this choice.
                if (masterMoeinGuid == Guid.Empty)
                {
                    if (row.Debit > 0)
                    {
                        row.MoeinGuid = debitMoeinGuid;
                        row.TafsilGuid = debitTafsilGuid;
                    }
                    else
                    {
                        row.MoeinGuid = creditMoeinGuid;
                        row.TafsilGuid = creditTafsilGuid;
                    }
                }

                // For LossGain the row shows the counterparty. The side that matches the master on
                // both Moein and Tafsil is dropped first, then a side that matches on Tafsil
                // alone. The other side's accounts are used, and the dropped side's amount is
                // zeroed. Debit is tested before credit at each level. For example, if the debit
                // pair equals the master, the row gets the credit accounts, Debit becomes 0 and
                // Credit is kept.
                if (row.AsType == Document.LossGain)
                {
                    if (debitMoeinGuid == masterMoeinGuid && debitTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = creditMoeinGuid;
                        row.TafsilGuid = creditTafsilGuid;
                        row.Debit = 0;
                    }
                    else if (creditMoeinGuid == masterMoeinGuid && creditTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = debitMoeinGuid;
                        row.TafsilGuid = debitTafsilGuid;
                        row.Credit = 0;
                    }
                    else if (debitTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = creditMoeinGuid;
                        row.TafsilGuid = creditTafsilGuid;
                        row.Debit = 0;
                    }
                    else if (creditTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = debitMoeinGuid;
                        row.TafsilGuid = debitTafsilGuid;
                        row.Credit = 0;
                    }
                    else
                    {
                        // When no side matches the master, the credit side is used and a warning
                        // is logged with every Guid and the row as JSON.
                        row.MoeinGuid = creditMoeinGuid;
                        row.TafsilGuid = creditTafsilGuid;
                        row.Debit = 0;
                        var test = $"reception.\r\n" +
                                   $"masterMoieinGuid:{masterMoeinGuid}\r\n" +
                                   $"MasterTafsilGuid:{masterTafsilGuid}\r\n" +
                                   $"debitMoeinGuid:{debitMoeinGuid}\r\n" +
                                   $"debitTafsilGuid:{debitTafsilGuid}\r\n" +
                                   $"creditMoeinGuid:{creditMoeinGuid}\r\n" +
                                   $"creditTafsilGuid:{creditTafsilGuid}\r\n" +
                                   $"SanadDet:{row.ToStringJson()}";
                        
                        Log.Warning("{SanadDetDiagnostic}", test);
                    }
                }

                // Acc1 applies the same matching as LossGain, but credit is tested first at each
                // level and the fallback takes the debit side. If both pairs equal the master,
                // Acc1 keeps the debit accounts while LossGain keeps the credit accounts.
                if (row.AsType == Document.Acc1)
                {
                    if (creditMoeinGuid == masterMoeinGuid && creditTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = debitMoeinGuid;
                        row.TafsilGuid = debitTafsilGuid;
                        row.Credit = 0;
                    }
                    else if (debitMoeinGuid == masterMoeinGuid && debitTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = creditMoeinGuid;
                        row.TafsilGuid = creditTafsilGuid;
                        row.Debit = 0;
                    }
                    else if (creditTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = debitMoeinGuid;
                        row.TafsilGuid = debitTafsilGuid;
                        row.Credit = 0;
                    }
                    else if (debitTafsilGuid == masterTafsilGuid)
                    {
                        row.MoeinGuid = creditMoeinGuid;
                        row.TafsilGuid = creditTafsilGuid;
                        row.Debit = 0;
                    }
                    else
                    {
                        // Fallback for Acc1: the debit side is used, Credit is zeroed and the
                        // diagnostic warning is logged.
                        row.MoeinGuid = debitMoeinGuid;
                        row.TafsilGuid = debitTafsilGuid;
                        row.Credit = 0;
                        var test = $"reception.\r\n" +
                                   $"masterMoieinGuid:{masterMoeinGuid}\r\n" +
                                   $"MasterTafsilGuid:{masterTafsilGuid}\r\n" +
                                   $"debitMoeinGuid:{debitMoeinGuid}\r\n" +
                                   $"debitTafsilGuid:{debitTafsilGuid}\r\n" +
                                   $"creditMoeinGuid:{creditMoeinGuid}\r\n" +
                                   $"creditTafsilGuid:{creditTafsilGuid}\r\n" +
                                   $"SanadDet:{row.ToStringJson()}";
                        
                        Log.Warning("{SanadDetDiagnostic}", test);
                    }
                }


            }
            catch (Exception ex)
            {
                // Rethrowing means one bad row makes GetListAsync fail as a whole instead of
                // returning a partial list.
                Log.Error(ex, "");
                throw;
            }

            return row;

        }

        /// <summary>
        /// Sends SanadGuid and SanadType (as short) to the procedure, and resolves every returned
        /// row against the given master Moein and Tafsil. Row order is whatever the procedure
        /// returns.
        /// </summary>
        public async Task<List<WebSanad_Det>> GetListAsync(Guid sanadGuid, Document sanadType,Guid masterMoeinGuid, Guid masterTafsilGuid,string tranName= "", CancellationToken token = default)
        {
            var res = new List<WebSanad_Det>();
            // The context is obtained outside the try. If this call fails, the exception
            // propagates without logging and there is nothing to dispose.
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var par = new List<SqlParameter>
                {
                    new SqlParameter("@SanadGuid", sanadGuid),
                    new SqlParameter("@SanadType", (short)sanadType)
                };
                // await using disposes the reader, and the explicit Close releases it before the
                // finally block may dispose the context.
                await using var dr = await context.ExecuteReaderAsync("sp_SanadDet_SelectRowSByOrder", par, tranName, token);
                while (await dr.ReadAsync(token))
                {
                    res.Add(LoadData(dr, masterMoeinGuid, masterTafsilGuid));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context tied to a named transaction belongs to the caller, who still needs it
                // to commit or roll back, so it is disposed only here for standalone calls.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }

            }

            return res;
        }

        /// <summary>
        /// Deletes every detail row for the sanad and type, with a 30-second command timeout.
        /// Exceptions are stored in the result and not thrown, so callers must check HasError.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveSanadDetsAsync(string tranName, Guid sanadGuid, Document sanadType)
        {
            var res = new ReturnedSaveFuncInfo();
            var context = await DatabaseContext.GetContextAsync(tranName);

            try
            {
                var par = new List<SqlParameter>
                {
                    new SqlParameter("@SanadGuid", sanadGuid),
                    new SqlParameter("@SanadType", (short)sanadType)
                };
                var saveRes = await context.ExecuteNoneQueryAsync("sp_SanadDet_DeleteRows", par, tranName, default, "", CommandType.StoredProcedure, 30);
                res.AddReturnedValue(saveRes);
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

            return res;
        }


        /// <summary>
        /// Replaces a document's rows. The old rows are deleted first; if that fails, nothing is
        /// inserted. tranName is passed to both the delete and every save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Save_ListAsync(List<WebSanad_Det> list, string tranName, Guid sanadGuid, Document sanadType, DateTime sanadDate, int sanadId2)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await RemoveSanadDetsAsync(tranName, sanadGuid, sanadType));
                if (res.HasError)
                    return res;

                foreach (var item in list)
                {
                    // The caller's objects are changed in place: each item is stamped with the
                    // document's Guid, type and date, and its Serial is set to sanadId2 as text
                    // (42 becomes "42").
                    item.SanadGuid = sanadGuid;
                    item.AsType = sanadType;
                    item.DateM = sanadDate;
                    item.Serial = sanadId2.ToString();
                    
                    // A row is saved only if one of its amounts is positive. An item with Debit 0
                    // and Credit 0 is stamped but skipped.
                    if (item.Credit > 0 || item.Debit > 0)
                    {
                        res.AddReturnedValue(await SaveAsync(item, tranName));
                        // Stops at the first failing save. Rows saved before that point are not
                        // undone here.
                        if (res.HasError)
                            return res;
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return res;
        }

        /// <summary>
        /// Deletes detail rows by AsGuid alone, with a 30-second timeout, and records failures in
        /// the result instead of throwing.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var par = new List<SqlParameter>()
                {
                    new SqlParameter("@AsGuid", asGuid),
                };
                ret.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_SanadDetail_DeleteRowsByAsGuid", par, tranName, default, "", CommandType.StoredProcedure, 30));
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

            return ret;
        }

        /// <summary>
        /// Maps one row of sp_VSanadDetail_SelectRow_SanadNO. Unlike LoadData, the row's Moein and
        /// Tafsil come directly from their columns, with no master-side resolution.
        /// </summary>
        private WebSanad_Det LoadDetails(DbDataReader dr)
        {
            var row = new WebSanad_Det();
            try
            {
                if (dr["Date"] != DBNull.Value)
                    row.DateM = (DateTime)dr["Date"];

                if (dr["Description"] != DBNull.Value)
                    row.Description = dr["Description"].ToString();

                if (dr["Debit"] != DBNull.Value)
                    row.Debit = (decimal)dr["Debit"];

                if (dr["Credit"] != DBNull.Value)
                    row.Credit = (decimal)dr["Credit"];

                if (dr["SanadNO"] != DBNull.Value)
                    row.SanadNo = (int)dr["SanadNO"];

                // The value is unboxed as int, then narrowed to short before the enum cast. The
                // column must come back as an int, or the unboxing throws.
                if (dr["SanadST"] != DBNull.Value)
                    row.SanadST = (SanadSt)(short)(int)dr["SanadST"];

                if (dr["GUID"] != DBNull.Value)
                    row.Guid = (Guid)dr["GUID"];

                // QT must arrive as a double (a SQL float), which is then converted to decimal.
                if (dr["QT"] != DBNull.Value)
                    row.Qt = (decimal)(double)dr["QT"];

                if (dr["RowDesc"] != DBNull.Value)
                    row.RowDesc = dr["RowDesc"].ToString();

                if (dr["MoeinGuid"] != DBNull.Value)
                    row.MoeinGuid = (Guid)dr["MoeinGuid"];

                if (dr["TafsilGuid"] != DBNull.Value)
                    row.TafsilGuid = (Guid)dr["TafsilGuid"];

                if (dr["CashierGuid"] != DBNull.Value)
                    row.CashierGuid = (Guid)(dr["CashierGuid"]);

                if (dr["AsGuid"] != DBNull.Value)
                    row.AsGuid = (Guid)(dr["AsGuid"]);

                // SanadGuid is copied from GUID rather than read from its own column. If GUID is
                // null, both stay Guid.Empty.
                row.SanadGuid = row.Guid;

                // Same int-to-short-to-enum conversion as SanadST, so ASType must also be an int
                // column.
                if (dr["ASType"] != DBNull.Value)
                    row.AsType = (Document)(short)(int)dr["ASType"];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return row;
        }


        /// <summary>
        /// Loads all detail rows for a document number. No cancellation token is passed to the
        /// reader.
        /// </summary>
        public async Task<List<WebSanad_Det>> GetAllSanadDetailsAsync(int sanadNo, string tranName = "")
        {
            var list = new List<WebSanad_Det>();

            var context = await DatabaseContext.GetContextAsync(tranName);

            try
            {
                var par = new List<SqlParameter>
                {
                    new SqlParameter("@SanadNo", sanadNo)
                };
                await using var dr = await context.ExecuteReaderAsync("sp_VSanadDetail_SelectRow_SanadNO", par, tranName);
                while (await dr.ReadAsync())
                {
                    list.Add(LoadDetails(dr));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

            return list;
        }

        public bool IsDisposed => _isDisposed;
        /// <summary>
        /// Only sets the flag, and repeated calls return early. It neither disposes DatabaseContext
        /// nor removes the instance from the static registry.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Inserts each business row under master.Guid through sp_SanadDetail_Insert. Unlike
        /// Save_ListAsync, it deletes nothing first and does not check HasError between rows, so it
        /// keeps inserting after a failed row. An exception stops the loop and is stored in the
        /// result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            var context = await DatabaseContext.GetContextAsync(tranName);

            try
            {
                // A null master or an empty item list returns an empty result. The context has
                // already been acquired, and the finally block still disposes it when there is no
                // tranName.
                if (master == null)
                    return res;

                // Comparing with true treats both a null and an empty sequence as nothing to
                // insert.
                if (items?.Any() != true)
                    return res;

                foreach (var row in items)
                {
                    // Both @Description and @RowDesc are filled from RowDesc, and a null RowDesc
                    // is sent as an empty string.
                    var par = new List<SqlParameter>()
                    {
                        new SqlParameter("@SanadGuid", master.Guid),
                        new SqlParameter("@Description", row.RowDesc ?? ""),
                        new SqlParameter("@Debit", row.Debit),
                        new SqlParameter("@Credit", row.Credit),
                        new SqlParameter("@MoeinGuid", row.MoeinGuid),
                        new SqlParameter("@GUID", row.Guid),
                        new SqlParameter("@QT", row.Qt),
                        new SqlParameter("@RowDesc", row.RowDesc ?? ""),
                        new SqlParameter("@SGuid", row.AsGuid),
                        new SqlParameter("@Stype", row.AsType),
                        new SqlParameter("@Serial", row.Serial)
                    };

                    // The optional values are added only when present. When a value is absent the
                    // parameter is left out, so the procedure's default for it applies.
                    if (row.TafsilGuid.HasValue)
                        par.Add(new SqlParameter("@TafsilGuid", row.TafsilGuid.Value));

                    if (row.DecimalGuid.HasValue)
                        par.Add(new SqlParameter("@DecimalGuid", row.DecimalGuid.Value));

                    if (row.DateSarresid.HasValue)
                        par.Add(new SqlParameter("@DateSarresid", row.DateSarresid.Value));

                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_SanadDetail_Insert", par, tranName, default, "", CommandType.StoredProcedure, 30));
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

            return res;
        }
    }
}
