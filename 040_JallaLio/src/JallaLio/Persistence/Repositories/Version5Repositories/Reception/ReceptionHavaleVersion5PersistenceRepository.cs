/*
 * Reads, inserts and deletes the ReceptionHavale rows that belong to a voucher with an int id, by
 * running stored procedures on a context taken from the shared ContextHolder. Each instance
 * registers itself in a static map keyed by its context Guid, and GetInstance returns the
 * repository built for that context. GetAllHavaleAsync turns reader rows into WebReceptionHavale
 * objects through LoadReceptionHavale, and RemoveAsync uses that list to delete rows one ID at a
 * time. When tranName is empty, each method disposes the context it obtained; with a transaction
 * name, it leaves the context open for the caller's transaction. The read methods log and rethrow
 * errors, while SaveAsync and RemoveAsync log them and return them inside the
 * ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Reception
{
    public class ReceptionHavaleVersion5PersistenceRepository : IReceptionHavaleRepository
    {
        #region Constructor
        /// <summary>
        /// This map is shared by every instance of the class and holds one repository per context
        /// Guid.
        /// </summary>
        private static ConcurrentDictionary<string, ReceptionHavaleVersion5PersistenceRepository> _instance =new ConcurrentDictionary<string, ReceptionHavaleVersion5PersistenceRepository>();

        public ContextHolder DatabaseContext { get; private set; }

        public ReceptionHavaleVersion5PersistenceRepository(ContextHolder dbContext)
        {
            // TryAdd keeps the first repository registered for a Guid, so a second repository
            // built with the same context Guid is not stored and GetInstance never returns it.
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }
        /// <summary>
        /// Returns null when no repository was built for the given context Guid.
        /// </summary>
        // Version 5 lines are kept by the voucher's int id: the members keyed by the master Guid are not supported here.
        public Task<List<ReceptionHavaleBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionHavaleBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();

        /// <summary>
        /// TryGetValue leaves _item null for an unknown Guid, so a lookup for an unregistered
        /// context returns null without throwing. A null contextGuid makes TryGetValue throw
        /// ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static ReceptionHavaleVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            ReceptionHavaleVersion5PersistenceRepository res = null;
            try
            {
                _instance.TryGetValue(contextGuid, out ReceptionHavaleVersion5PersistenceRepository _item);
                res = _item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            return res;
        }
        #endregion

        #region read
        public IItemAsyncMapper<ReceptionHavale, ReceptionHavaleBusiness> MapFromDatabase { get; }
        public IItemAsyncMapper<ReceptionHavaleBusiness, ReceptionHavale> MapToDatabase { get; }

        /// <summary>
        /// Asks sp_ReceptionHavale_CheckPeygiriNo for the Guid stored against the tracking number.
        /// It returns true only when that Guid equals guid. An empty number, a null scalar or an
        /// empty scalar all give false.
        /// </summary>
        public async Task<bool> IsPeygiriNumberTekrariAsync(string number, Guid guid , Guid bankGuid, CancellationToken token, string tranName)
        {
            BaseModelContext dbSql = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                // This check comes before any database call, so an empty number is never looked up
                // and counts as not repeated.
                if (string.IsNullOrEmpty(number))
                {
                    return false;
                }
                List<SqlParameter> _params = new List<SqlParameter>();
                _params.Add(new SqlParameter("@number", number ?? string.Empty));
                object result = await dbSql.ExecuteScalarAsync<object>("sp_ReceptionHavale_CheckPeygiriNo", _params, tranName);
                if ((result == null || string.IsNullOrEmpty(result.ToString())))
                {
                    return false;
                }
                // Guid.Parse throws FormatException when the scalar is not Guid text. The catch
                // below logs that exception and rethrows it.
                return guid == Guid.Parse(result.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            finally
            {
                // A context opened for a named transaction belongs to that transaction and must
                // stay open, so only a context obtained without a name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    dbSql?.DisposeAsync();
            }
        }
        
        /// <summary>
        /// Copies the current reader row into a new WebReceptionHavale. Each column is read only
        /// when it is not DBNull, so a null column leaves that property at its default. The direct
        /// casts require matching column types: int ID, uniqueidentifier Guid columns, decimal
        /// Price and datetime dates. Otherwise InvalidCastException is logged and rethrown.
        /// </summary>
        private WebReceptionHavale LoadReceptionHavale(DbDataReader dr)
        {
            WebReceptionHavale Row = new WebReceptionHavale();
            try
            {
                if (dr["ID"] != DBNull.Value)
                {
                    Row.Id = (int)dr["ID"];
                }

                if (dr["Number"] != DBNull.Value)
                {
                    Row.Number = dr["Number"].ToString();
                }

                if (dr["BankTafsilGuid"] != DBNull.Value)
                {
                    Row.TafsilGuid = (Guid)dr["BankTafsilGuid"];
                }

                if (dr["BankMoeinGuid"] != DBNull.Value)
                {
                    Row.MoeinGuid = (Guid)dr["BankMoeinGuid"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    Row.Price = (decimal)dr["Price"];
                }

                if (dr["Date"] != DBNull.Value)
                {
                    Row.Date = (DateTime)dr["Date"];
                }

                if (dr["Type"] != DBNull.Value)
                {
                    // Type is read as text and parsed to short before the enum cast, instead of
                    // being unboxed directly. A number with no ENHavaleType member still casts and
                    // keeps that value.
                    short typ = dr["Type"].ToString().ParseToShort();
                    Row.Type = (ENHavaleType)typ;
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    Row.Guid = (Guid)dr["GUID"];
                }

                if (dr["TerminalID"] != DBNull.Value)
                {
                    Row.TerminalId = dr["TerminalID"].ToString();
                }
                if (dr["PAN"] != DBNull.Value)
                {
                    Row.PAN = dr["PAN"].ToString();
                }
                if (dr["STAN"] != DBNull.Value)
                {
                    Row.STAN = dr["STAN"].ToString();
                }

                if (dr["RRN"] != DBNull.Value)
                {
                    Row.RRN = dr["RRN"].ToString();
                }
                if (dr["MerchantID"] != DBNull.Value)
                {
                    Row.MerchantId = dr["MerchantID"].ToString();
                }

                if (dr["MessageID"] != DBNull.Value)
                {
                    Row.MessageId = dr["MessageID"].ToString();
                }
                
                if (dr["DateTasviye"] != DBNull.Value)
                {
                    Row.DateTasviye = (DateTime)dr["DateTasviye"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    Row.Description = dr["Description"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            return Row;
        }
        /// <summary>
        /// Runs sp_ReceptionHavale_SelectRowsByIDSanad for the voucher id and returns one
        /// WebReceptionHavale per row, or an empty list when there are none. RemoveAsync relies on
        /// this list to find the row IDs to delete.
        /// </summary>
        public async Task<List<WebReceptionHavale>> GetAllHavaleAsync(int sanadId, string tranName = "")
        {
            List<WebReceptionHavale> list = new List<WebReceptionHavale>();
            var dbSql = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> _params = new List<SqlParameter>();
                _params.Add(new SqlParameter("@ID", sanadId));
                using (DbDataReader dr = await dbSql.ExecuteReaderAsync("sp_ReceptionHavale_SelectRowsByIDSanad", _params, tranName))
                {
                    //Load from database
                    while (await dr.ReadAsync())
                    {
                        list.Add(LoadReceptionHavale(dr));
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbSql.DisposeAsync();
            }
            return list;
        }
        #endregion

        #region dispose
        /// <summary>
        /// Dispose only sets this flag. It neither releases DatabaseContext nor removes the
        /// instance from the static map, so GetInstance still returns a disposed repository.
        /// </summary>
        private bool _isDisposed;
        public bool IsDisposed { get { return _isDisposed; } }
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
                Log.Error(ex, string.Empty);
                throw;
            }
        }
        #endregion

        #region save
        /// <summary>
        /// Inserts each item through sp_ReceptionHavale_Insert under masterId and adds each call's
        /// outcome to res. An exception stops the loop and is stored in res instead of being
        /// thrown, so callers must check the result. Rows sent before the failing one have already
        /// been executed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionHavaleBusiness> items, int masterId, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var dbSql = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                foreach (var row in items)
                {
                    List<SqlParameter> _params = new List<SqlParameter>();
                    _params.Add(new SqlParameter("@IDSanad", masterId));
                    _params.Add(new SqlParameter("@Number", row.Number));
                    _params.Add(new SqlParameter("@BankTafsilGuid", row.TafsilGuid));
                    _params.Add(new SqlParameter("@BankMoeinGuid", row.MoeinGuid));
                    _params.Add(new SqlParameter("@Price", row.Price));
                    _params.Add(new SqlParameter("@Date", row.Date));
                    // Description goes through FixString and Trim before it is sent. The other
                    // string fields are passed exactly as they are on the item.
                    _params.Add(new SqlParameter("@Description", row.Description.FixString().Trim()));
                    _params.Add(new SqlParameter("@Type", (short)row.Type));
                    _params.Add(new SqlParameter("@TerminalID", row.TerminalId));
                    _params.Add(new SqlParameter("@PAN", row.PAN));
                    _params.Add(new SqlParameter("@STAN", row.STAN));
                    _params.Add(new SqlParameter("@RRN", row.RRN));
                    _params.Add(new SqlParameter("@MerchantID", row.MerchantId));
                    _params.Add(new SqlParameter("@MessageID", row.MessageId));
                    _params.Add(new SqlParameter("@FullDescription", row.FullDescription));
                    _params.Add(new SqlParameter("@GUID", row.Guid));
                    // @DateTasviye is sent only for dates later than fifty years before now, so an
                    // unset DateTime (year 1) leaves the parameter out entirely. For example,
                    // DateTime.MinValue fails this test, while yesterday's date passes and is
                    // sent.
                    if (row.DateTasviye > DateTime.Now.AddYears(-50))
                    {
                        _params.Add(new SqlParameter("@DateTasviye", row.DateTasviye));
                    }
                    res.AddReturnedValue(await dbSql.ExecuteNoneQueryAsync("sp_ReceptionHavale_Insert", _params, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbSql.DisposeAsync();
            }
            return res;
        }
        #endregion

        #region remove
        /// <summary>
        /// Deletes the voucher's rows in two steps: it reads them with GetAllHavaleAsync under the
        /// same tranName, then calls sp_ReceptionHavale_DeleteRow for each ID. A read failure
        /// rethrown by GetAllHavaleAsync is caught here and returned in res.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(int masterId, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var dbSql = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var list = await GetAllHavaleAsync(masterId, tranName);
                // No stored rows means no delete calls are made, and res comes back with no added
                // values.
                if (list != null && list.Count > 0)
                {
                    foreach (var row in list)
                    {
                        List<SqlParameter> _params = new List<SqlParameter>();
                        _params.Add(new SqlParameter("@ID", row.Id));
                        res.AddReturnedValue(await dbSql.ExecuteNoneQueryAsync("sp_ReceptionHavale_DeleteRow", _params, tranName));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // GetAllHavaleAsync handles its own context from GetContextAsync, while dbSql here
                // serves only the delete calls. Both are disposed only when tranName is empty.
                if (string.IsNullOrEmpty(tranName))
                    await dbSql.DisposeAsync();
            }
            return res;
        }
        #endregion
    }
}
