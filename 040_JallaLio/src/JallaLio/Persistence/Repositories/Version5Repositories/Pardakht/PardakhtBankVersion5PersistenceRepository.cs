/*
 * Reads, inserts and deletes the bank rows of a payment through stored procedures, working on a
 * context obtained from the ContextHolder given to the constructor. Each instance registers itself
 * in a static dictionary keyed by its context Guid, so GetInstance can find it, and Dispose
 * removes that entry. Every data method asks DbContext.GetContextAsync for a context using the
 * transaction name and disposes it afterwards only when that name is empty. The list overload of
 * SaveAsync sets the payment id on each item and delegates to the single-item SaveAsync in order.
 * Exceptions are logged and rethrown rather than swallowed.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using JetBrains.Annotations;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using JallaLio.Model;


namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    public class PardakhtBankVersion5PersistenceRepository :IPardakhtBankRepository
    {
        #region Property

        /// <summary>
        /// Shared by every instance and keyed by context Guid; TryAdd keeps the first repository
        /// registered for a Guid, so a later one built on the same Guid does not replace it.
        /// </summary>
        private static ConcurrentDictionary<string, PardakhtBankVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, PardakhtBankVersion5PersistenceRepository>();

         public WebContextHolder Context
        {
            get { return DbContext.Context; }
        }

        /// <summary>
        /// Contexto a passar
        /// </summary>
        protected ContextHolder DbContext { get; private set; }

        

        #endregion

        #region Constructors
        /// <summary>Constructor
        /// <var name="dbContext">ContextHolder تعريف شده است که   DbContext</var>
        /// </summary>
        public PardakhtBankVersion5PersistenceRepository([NotNull][ItemNotNull] ContextHolder dbContext)
        {
            // The monitor is disposed when the constructor body ends, whether or not an exception
            // was thrown.
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    // If the Guid is already present, TryAdd returns false and this instance is
                    // not registered, but it still receives DbContext and works normally.
                    _instance.TryAdd(dbContext.Context.Guid, this);
                    DbContext = dbContext;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when no live instance is registered for the Guid; a null contextGuid makes
        /// the ConcurrentDictionary lookup throw ArgumentNullException, which is logged and
        /// rethrown.
        /// </summary>
        public static PardakhtBankVersion5PersistenceRepository GetInstance([NotNull][ItemNotNull] string contextGuid)
        {
            PardakhtBankVersion5PersistenceRepository ret = null;
            try
            {
                _instance.TryGetValue(contextGuid, out var val);
                ret = val;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        public IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness> MapFromDatabase { get; }
        public IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank> MapToDatabase { get; }
        /// <summary>
        /// Maps the reader's current row; each column is checked for DBNull first, so a null column
        /// leaves that property at its default. The casts need exact column types (ID int, Price
        /// decimal, DateM DateTime), and any mismatch throws InvalidCastException, which is logged
        /// and rethrown.
        /// </summary>
        private WebPardakhtBank LoadData(DbDataReader dr)
        {
            var tmp = new WebPardakhtBank();

            try
           {
                if (dr["ID"] != DBNull.Value)
                    tmp.Id = ((int)dr["ID"]);
                if (dr["PardakhtID"] != DBNull.Value)
                    tmp.MasterId = ((int)dr["PardakhtID"]);
                if (dr["BankMoeinGuid"] != DBNull.Value)
                    tmp.MoeinGuid = ((Guid)dr["BankMoeinGuid"]);
                if (dr["BankTafsilGuid"] != DBNull.Value)
                    tmp.TafsilGuid = ((Guid)dr["BankTafsilGuid"]);
                if (dr["Price"] != DBNull.Value)
                    tmp.Price = ((decimal)dr["Price"]);
                if (dr["Guid"] != DBNull.Value)
                    tmp.Guid = Guid.Parse(dr["guid"].ToString());
                if (dr["DateM"] != DBNull.Value)
                    tmp.DateM = (DateTime)dr["DateM"];
                if (dr["Number"] != DBNull.Value)
                    tmp.Number = dr["Number"].ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return tmp;
        }
        
        /// <summary>
        /// Returns every row that sp_PardakhtBank_SelectRows yields for pardakhtId, in reader
        /// order; no matching rows gives an empty list.
        /// </summary>
        public async Task<List<WebPardakhtBank>> GetAllAsync(int pardakhtId, CancellationToken token, string tranName = "")
        {
            var res = new List<WebPardakhtBank>();

            var ret = new ReturnedSaveFuncInfo();
            var context = await DbContext.GetContextAsync(tranName);
            try
            {
                {
                    var pr = new List<SqlParameter>
                    {
                        new SqlParameter("@PardakhtID", pardakhtId)
                    };
                    var dr = await context.ExecuteReaderAsync("sp_PardakhtBank_SelectRows", pr, transactionName: tranName, commandType: CommandType.StoredProcedure);

                    try
                    {
                        // The result of AddReturnedValue(token) is checked before and after
                        // reading; when HasError is set, the method returns the rows collected so
                        // far, an empty list on the first check.
                        ret.AddReturnedValue(token);
                        if (ret.HasError)
                            return res;
                        while (await dr.ReadAsync())
                        {
                            res.Add(LoadData(dr));
                        }
                        ret.AddReturnedValue(token);
                        dr.Close();
                        if (ret.HasError)
                            return res;
                    }
                    finally
                    {
                        // Runs on early returns and on exceptions alike, so the reader is released
                        // before the context's finally block runs.
                        if (dr != null)
                            dr.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With a transaction name the context stays open for the rest of that transaction;
                // without one it was opened for this call alone.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return res;
        }
        
        /// <summary>
        /// Like GetAllAsync, this disposes the context it gets only when tranName is empty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebPardakhtBank item, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();

            var context = await DbContext.GetContextAsync(tranName);
            try
            {
                // The new Guid is written back into the caller's item, so after the call item.Guid
                // matches the stored row.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                // The parameter names must match those declared by sp_PardakhtBank_Insert; DateSH
                // is taken from item.DateSh.
                var pr = new List<SqlParameter>
                {
                    new SqlParameter("@PardakhtID", item.MasterId),
                    new SqlParameter("@BankTafsilGuid", item.TafsilGuid),
                    new SqlParameter("@BankMoeinGuid", item.MoeinGuid),
                    new SqlParameter("@Price", item.Price),
                    new SqlParameter("@DateM", item.DateM),
                    new SqlParameter("@DateSH", item.DateSh),
                    new SqlParameter("@Number", item.Number),
                    new SqlParameter("@Guid", item.Guid),
                };

                await context.ExecuteNoneQueryAsync("sp_PardakhtBank_Insert", pr, transactionName: tranName, commandType: CommandType.StoredProcedure);
             
            }
            catch (Exception ex)
            {
                // The exception is recorded on ret, but the rethrow means ret never reaches the
                // caller on this path.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return ret;
        }

        /// <summary>
        /// Overwrites MasterId on every item with pardakhtId, then saves the items one by one in
        /// list order under the same tranName. The first result with HasError stops the loop, and
        /// rows already inserted are not undone here. An empty list returns a fresh result without
        /// touching the database.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<WebPardakhtBank> item, int pardakhtId, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var st in item)
                {
                   st.MasterId = (int)pardakhtId;
                   res.AddReturnedValue(await SaveAsync(st, tranName));
                    if (res.HasError)
                         return res;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return res;
        }

        /// <summary>
        /// Removes the bank rows of a payment through sp_PardakhtBank_DeleteRows; it identifies the
        /// payment by Guid, whereas GetAllAsync takes the int payment id.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(Guid pardakhtGuid, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();

            var context = await DbContext.GetContextAsync(tranName);
            try
            {
               var pr = new List<SqlParameter>
                {
                   new SqlParameter("@PardakhtGuid", pardakhtGuid)
                };

               await context.ExecuteNoneQueryAsync("sp_PardakhtBank_DeleteRows", pr, transactionName: tranName, commandType: CommandType.StoredProcedure);


            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return ret;
        }
        #region Implementation of IDisposable
        /// <summary>
        /// Lets owners check whether Dispose has run before they reuse the repository.
        /// </summary>
        public bool IsDisposed => _isDisposed;

        private bool _isDisposed = false;

        /// <summary>
        /// src:https://msdn.microsoft.com/en-us/library/system.idisposable(v=vs.110).aspx
        /// .dispose="Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources."
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Repeated calls return here, so the registry removal and the context disposal
                // happen once.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                var key = DbContext?.Context?.Guid;
                // Removing the key/value pair through ICollection deletes the entry only when it
                // maps to this instance, so another repository registered under the same Guid
                // stays reachable.
                if (key != null)
                    ((ICollection<KeyValuePair<string, PardakhtBankVersion5PersistenceRepository>>)_instance).Remove(new KeyValuePair<string, PardakhtBankVersion5PersistenceRepository>(key, this));

                // This also disposes the ContextHolder passed to the constructor; after this,
                // DbContext is null and reading Context throws NullReferenceException.
                DbContext?.Dispose();
                DbContext = null;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtBankBusiness> items, Guid MasterGuid, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<List<PardakhtBankBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName)
        {
            throw new NotSupportedException();
        }



        #endregion
    }
}
