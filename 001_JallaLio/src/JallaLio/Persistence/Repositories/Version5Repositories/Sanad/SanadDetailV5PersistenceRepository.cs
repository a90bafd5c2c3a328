/*
 * Reads accounting document detail rows through two stored procedures and maps each row into a
 * WebSanad_Det, keeping one repository instance per web context in a static registry. Constructing
 * an instance with a ContextHolder registers it under the context Guid, so GetInstance can find it
 * later. GetListAsync passes each reader row, together with the caller's master moein and tafsil
 * Guids, to LoadData. LoadData reduces the row's debit and credit sides to one account pair and
 * clears one of the two amounts, chosen relative to that master account. GetAllSanadDetailsAsync
 * maps rows by document number through LoadDetails, with no such reduction. Both queries get a
 * database context per call and dispose it only when no transaction name is given.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Mapping;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Sanad
{
    public class SanadDetailV5PersistenceRepository : ISanad_DetRepository
    {
        #region DataMembers
        /// <summary>
        /// Registry of instances keyed by the context Guid string. It is static, so it is shared by
        /// every context and instance in the process, and nothing in this class removes entries,
        /// Dispose included.
        /// </summary>
        static ConcurrentDictionary<string, SanadDetailV5PersistenceRepository> _instance = new ConcurrentDictionary<string, SanadDetailV5PersistenceRepository>();
        public ContextHolder DatabaseContext { get; private set; }

        #endregion
        #region CTOR
        /// <summary>
        /// Registers this instance before storing the context. TryAdd leaves an existing entry in
        /// place, so if a second repository is built for the same context Guid, GetInstance keeps
        /// returning the first one. A null dbContext or Context throws here before anything is
        /// registered.
        /// </summary>
        public SanadDetailV5PersistenceRepository(ContextHolder dbContext)
        {
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }
        /// <summary>
        /// Returns the instance registered for the context Guid, or null when none was registered.
        /// A null key makes TryGetValue throw ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static SanadDetailV5PersistenceRepository GetInstance(string contextGuid)
        {
            try
            {
                _instance.TryGetValue(contextGuid, out var res);
                return res;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Shortcut to the web context inside the holder; its Guid is the key this instance was
        /// registered under.
        /// </summary>
        public WebContextHolder Context => DatabaseContext.Context;
        #endregion
        #region Get
        public IItemAsyncMapper<JallaLio.Entities.Sanad_Det, Sanad_DetBusiness> MapFromDatabase { get; }
        #endregion
        #region Methods
        #region Custome Query
        /// <summary>
        /// Maps one reader row and then reduces its two sides to a single account pair relative to
        /// the master moein and tafsil Guids. The debit and credit account Guids start as
        /// Guid.Empty and stay so when their column is null, and the matching below compares those
        /// values with the master Guids. Any exception is logged and rethrown.
        /// </summary>
        private WebSanad_Det LoadData(DbDataReader dr, Guid masterMoeinGuid, Guid masterTafsilGuid)
        {
            var sanadDet = new WebSanad_Det();
            try
            {
                Guid CreditTafsilGuid = Guid.Empty;
                Guid CreditMoeinGuid = Guid.Empty;
                Guid DebitTafsilGuid = Guid.Empty;
                Guid DebitMoeinGuid = Guid.Empty;
                if (dr["SanadGuid"] != DBNull.Value)
                {
                    sanadDet.SanadGuid = (Guid)dr["SanadGuid"];
                }

                if (dr["SanadType"] != DBNull.Value)
                {
                    // The boxed value is unboxed straight to Document, so the column's runtime
                    // type must match the enum's underlying type or an InvalidCastException is
                    // thrown.
                    sanadDet.AsType = (Document)dr["SanadType"];
                }

                if (dr["Debit"] != DBNull.Value)
                {
                    sanadDet.Debit = (decimal)dr["Debit"];
                }

                if (dr["Credit"] != DBNull.Value)
                {
                    sanadDet.Credit = (decimal)dr["Credit"];
                }

                if (dr["Description"] != DBNull.Value)
                {
                    sanadDet.Description = dr["Description"].ToString();
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    sanadDet.Guid = (Guid)dr["GUID"];
                }

                if (dr["DebitMoeinGuid"] != DBNull.Value)
                {
                    DebitMoeinGuid = (Guid)dr["DebitMoeinGuid"];
                }

                if (dr["DebitTafsilGuid"] != DBNull.Value)
                {
                    DebitTafsilGuid = (Guid)dr["DebitTafsilGuid"];
                }

                if (dr["CreditMoeinGuid"] != DBNull.Value)
                {
                    CreditMoeinGuid = (Guid)dr["CreditMoeinGuid"];
                }

                if (dr["CreditTafsilGuid"] != DBNull.Value)
                {
                    CreditTafsilGuid = (Guid)dr["CreditTafsilGuid"];
                }

                if (dr["CashierGuid"] != DBNull.Value)
                {
                    sanadDet.CashierGuid = (Guid)dr["CashierGuid"];
                }


            

                // With no master moein, the side is picked by amount. A Debit above zero takes the
                // debit accounts, while a zero, negative or null Debit takes the credit accounts.
                // The reception and payment blocks below still run afterwards and can replace this
                // choice.
                if (masterMoeinGuid == Guid.Empty)
                {
                    if (sanadDet.Debit > 0)
                    {
                        sanadDet.MoeinGuid = DebitMoeinGuid;
                        sanadDet.TafsilGuid = DebitTafsilGuid;
                    }
                    else
                    {
                        sanadDet.MoeinGuid = CreditMoeinGuid;
                        sanadDet.TafsilGuid = CreditTafsilGuid;
                    }

                }

                // For a reception, the side matching the master is dropped and the other side
                // kept, with the kept row's Debit or Credit for the dropped side set to zero. Full
                // moein-and-tafsil matches are tried first, debit side before credit side, then
                // tafsil-only matches. Example: master (M, T), row debit (M, T), credit (A, B),
                // Debit 500 and Credit 500; the first branch gives MoeinGuid A, TafsilGuid B,
                // Debit 0 and Credit 500.
                if (sanadDet.AsType == Document.receiption)
                {
                    if (DebitMoeinGuid == masterMoeinGuid && DebitTafsilGuid == masterTafsilGuid)
                    {
                        sanadDet.MoeinGuid = CreditMoeinGuid;
                        sanadDet.TafsilGuid = CreditTafsilGuid;
                        sanadDet.Debit = 0;
                    }
                    else if (CreditMoeinGuid == masterMoeinGuid && CreditTafsilGuid == masterTafsilGuid)
                    {
                        sanadDet.MoeinGuid = DebitMoeinGuid;
                        sanadDet.TafsilGuid = DebitTafsilGuid;
                        sanadDet.Credit = 0;

                    }
                    else if (DebitTafsilGuid == masterTafsilGuid)
                    {
                        // Reached when only the debit tafsil equals the master's and the moein
                        // differs, so the debit side still counts as the master side.
                        sanadDet.MoeinGuid = CreditMoeinGuid;
                        sanadDet.TafsilGuid = CreditTafsilGuid;
                        sanadDet.Debit = 0;

                    }
                    else if (CreditTafsilGuid == masterTafsilGuid)
                    {
                        sanadDet.MoeinGuid = DebitMoeinGuid;
                        sanadDet.TafsilGuid = DebitTafsilGuid;
                        sanadDet.Credit = 0;


                    }
                    else
                    {
                        // When neither side matches, the credit side is kept and Debit is cleared.
                        // The warning carries all six Guids and the row serialized after these
                        // assignments, so the logged JSON already shows the result.
                        sanadDet.MoeinGuid = CreditMoeinGuid;
                        sanadDet.TafsilGuid = CreditTafsilGuid;
                        sanadDet.Debit = 0;
                        string log = "reception.\r\n" +
                        String.Format("masterMoieinGuid:{0}\r\n", masterMoeinGuid) +
                        String.Format("MasterTafsilGuid:{0}\r\n", masterTafsilGuid) +
                        String.Format("debitMoeinGuid:{0}\r\n", DebitMoeinGuid) +
                        String.Format("debitTafsilGuid:{0}\r\n", DebitTafsilGuid) +
                        String.Format("creditMoeinGuid:{0}\r\n", CreditMoeinGuid) +
                        String.Format("creditTafsilGuid:{0}\r\n", CreditTafsilGuid) +
                        "SanadDet:" + Json.ToStringJson(sanadDet, true);
                        _ = WebErrorLog.Instance.Warning(log);
                    }
                }


                // Payment mirrors reception with the order of checks swapped: the credit side is
                // compared with the master first, so a row whose two sides both match keeps the
                // debit account. Example: master (M, T), row credit (M, T), debit (C, D), Credit
                // 300; the result is MoeinGuid C, TafsilGuid D and Credit 0.
                if (sanadDet.AsType == Document.payment)
                {
                    if (CreditMoeinGuid == masterMoeinGuid && CreditTafsilGuid == masterTafsilGuid)
                    {
                        sanadDet.MoeinGuid = DebitMoeinGuid;
                        sanadDet.TafsilGuid = DebitTafsilGuid;
                        sanadDet.Credit = 0;
                    }
                    else if (DebitMoeinGuid == masterMoeinGuid && DebitTafsilGuid == masterTafsilGuid)
                    {
                        sanadDet.MoeinGuid = CreditMoeinGuid;
                        sanadDet.TafsilGuid = CreditTafsilGuid;
                        sanadDet.Debit = 0;
                    }
                    else if (CreditTafsilGuid == masterTafsilGuid)
                    {
                        sanadDet.MoeinGuid = DebitMoeinGuid;
                        sanadDet.TafsilGuid = DebitTafsilGuid;
                        sanadDet.Credit = 0;

                    }
                    else if (DebitTafsilGuid == masterTafsilGuid)
                    {
                        sanadDet.MoeinGuid = CreditMoeinGuid;
                        sanadDet.TafsilGuid = CreditTafsilGuid;
                        sanadDet.Debit = 0;

                    }
                    else
                    {
                        // With no match, a payment keeps the debit side and clears Credit, then
                        // logs the same warning text as the reception fallback.
                        sanadDet.MoeinGuid = DebitMoeinGuid;
                        sanadDet.TafsilGuid = DebitTafsilGuid;
                        sanadDet.Credit = 0;
                        string log = "reception.\r\n" +
                        String.Format("masterMoieinGuid:{0}\r\n", masterMoeinGuid) +
                        String.Format("MasterTafsilGuid:{0}\r\n", masterTafsilGuid) +
                        String.Format("debitMoeinGuid:{0}\r\n", DebitMoeinGuid) +
                        String.Format("debitTafsilGuid:{0}\r\n", DebitTafsilGuid) +
                        String.Format("creditMoeinGuid:{0}\r\n", CreditMoeinGuid) +
                        String.Format("creditTafsilGuid:{0}\r\n", CreditTafsilGuid) +
                        "SanadDet:" + Json.ToStringJson(sanadDet, true);
                        _ = WebErrorLog.Instance.Warning(log);
                    }
                }

            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            // For document types other than reception and payment, with a non-empty master moein,
            // neither account Guid is assigned and both amounts are returned as read.
            return sanadDet;
        }

        /// <summary>
        /// Reads the detail rows of one document in the order the stored procedure returns them and
        /// maps each through LoadData with the caller's master account pair. tranName selects the
        /// context from DatabaseContext. Errors are logged and rethrown, so no partial list is
        /// returned.
        /// </summary>
        public async Task<List<WebSanad_Det>> GetListAsync(Guid sanadGuid, Document sanadType, Guid masterMoeinGuid, Guid masterTafsilGuid, string tranName = "", CancellationToken token = default)
        {
            List<WebSanad_Det> res = new();
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // The document type is sent as a 16-bit value: the enum is converted to int and
                // then narrowed to short.
                List<SqlParameter> par = new List<SqlParameter> {
                                new SqlParameter("@SanadGuid", sanadGuid),
                                new SqlParameter("@SanadType", (short)(int)sanadType),
                             };
                // The token reaches both the command and every ReadAsync. The using declaration
                // disposes the reader when the try block exits, before the finally block disposes
                // the context.
                using var dr = await c.ExecuteReaderAsync("sp_SanadDet_SelectRowSByOrder", par, tranName, token, commandType: CommandType.StoredProcedure).ConfigureAwait(false);

                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    res.Add(LoadData(dr, masterMoeinGuid, masterTafsilGuid));
                }

                //Read Close
                dr.Close();
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here; with a
                // name, the context is left open after the call returns.
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;
        }
        /// <summary>
        /// Maps a row of the detail view as stored, with no master-relative reduction, so MoeinGuid
        /// and TafsilGuid come straight from their columns. Null columns leave the matching
        /// property unset. Exceptions, including cast failures, are logged and rethrown.
        /// </summary>
        private WebSanad_Det LoadDetails(DbDataReader dr)
        {
            WebSanad_Det res = new WebSanad_Det();
            try
            {
                if (dr["Date"] != DBNull.Value)
                {
                    res.DateM = (DateTime)dr["Date"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    res.Description = dr["Description"].ToString();
                }

                if (dr["Debit"] != DBNull.Value)
                {
                    res.Debit = (Decimal)dr["Debit"];
                }

                if (dr["Credit"] != DBNull.Value)
                {
                    res.Credit = (Decimal)dr["Credit"];
                }

                if (dr["SanadNO"] != DBNull.Value)
                {
                    res.SanadNo = (int)dr["SanadNO"];
                }

                if (dr["SanadST"] != DBNull.Value)
                {
                    // SanadST is unboxed as int and narrowed to short before the enum conversion,
                    // so the column must arrive as a 32-bit integer. ASType below follows the same
                    // rule.
                    res.SanadST = (SanadSt)(short)(int)dr["SanadST"] ;
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    res.Guid = (Guid)dr["GUID"];
                }

                if (dr["QT"] != DBNull.Value)
                {
                    // QT is unboxed as double and then converted to decimal, so the column must
                    // arrive as a float value. A double outside decimal's range throws
                    // OverflowException.
                    res.Qt = (Decimal)(double)dr["QT"];
                }


                if (dr["RowDesc"] != DBNull.Value)
                {
                    res.RowDesc = dr["RowDesc"].ToString();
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
                    res.AsGuid = (Guid)dr["AsGuid"];
                }

                // SanadGuid is copied from the row GUID, so both properties hold the same value.
                // When GUID is null, SanadGuid takes whatever Guid the object already held.
                res.SanadGuid = res.Guid;

                if (dr["ASType"] != DBNull.Value)
                {
                    res.AsType = (Document)(short)(int)dr["ASType"];
                }
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return res;
        }

        /// <summary>
        /// Reads all detail rows for a document number through the view procedure and maps each
        /// with LoadDetails. Cancellation is observed between rows through ReadAsync. The context
        /// is handled as in GetListAsync and disposed here only when tranName is null or empty.
        /// </summary>
        public async Task<List<WebSanad_Det>> GetAllSanadDetailsAsync(int sanadNo, string tranName, CancellationToken token)
        {
            List<WebSanad_Det> lst = new();
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                List<SqlParameter> par = new List<SqlParameter> {
                                new SqlParameter("@SanadNo", sanadNo),
                             };
                using var dr = await c.ExecuteReaderAsync("sp_VSanadDetail_SelectRow_SanadNO", par, tranName, commandType: CommandType.StoredProcedure).ConfigureAwait(false);

                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    lst.Add(LoadDetails(dr));
                }

                //Read Close
                dr.Close();
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
            return lst;

        }
        #endregion
        #region Dispose
        public bool IsDisposed => _isDisposed;
        bool _isDisposed;
        /// <summary>
        /// Only sets the flag, and a second call returns early. Neither the registry entry nor the
        /// context holder is released. Any exception is logged rather than rethrown, so Dispose
        /// does not propagate errors.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
        #endregion
        #region ISanad_DetRepository - not implemented 
        public Task<List<Sanad_DetBusiness>> GetAllAsync(Guid SanadGuid, Document SanadType, Guid? MoeinGuid, Guid? TafsilGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Overloads taking tryCount drop the count and forward to the overload without it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveListToSanadDetAsync(int SanadGuid, Document SanadType, List<Sanad_DetBusiness> lst, Guid SanadMoeinGuid, Guid SanadTafsilGuid, short tryCount, CancellationToken token, string tranName) => SaveListToSanadDetAsync(SanadGuid, SanadType, lst, SanadMoeinGuid, SanadTafsilGuid, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveListToSanadDetAsync(int SanadGuid, Document SanadType, List<Sanad_DetBusiness> lst, Guid SanadMoeinGuid, Guid SanadTafsilGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteBySanadNoAsync(int SanadNo, Guid SanadGuid, short tryCount, CancellationToken token, string tranName) => DeleteBySanadNoAsync(SanadNo, SanadGuid, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteBySanadNoAsync(int SanadNo, Guid SanadGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => KeepRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => DeleteRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(guid, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<Sanad_DetBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Sanad_DetBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<Sanad_DetBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<Sanad_DetBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(Sanad_DetBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(Sanad_DetBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<Sanad_DetBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public void ResetCache()
        {
            throw new NotImplementedException();
        }
        #endregion
        public IItemAsyncMapper<Sanad_DetBusiness, JallaLio.Entities.Sanad_Det> MapToDatabase { get; }
    }
}
