/*
 * Reads the bank lines of a version 5 payment. GetAllAsync runs the sp_PardakhtBank_SelectRows
 * stored procedure for one payment id, and LoadData turns each returned row into a
 * WebPardakhtBank. Each instance puts itself into a static map under its context's Guid when it is
 * built. GetInstance looks it up by that Guid string, and Dispose takes it out again and disposes
 * the ContextHolder it was given.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    public class PardakhtBankVersion5PersistenceRepository : IPardakhtBankRepository
    {
        private bool _isDisposed = false;
        /// <summary>
        /// Static registry keyed by context Guid; a repository's entry is removed when it is
        /// disposed.
        /// </summary>
        private static ConcurrentDictionary<string, PardakhtBankVersion5PersistenceRepository> _instance =
            new ConcurrentDictionary<string, PardakhtBankVersion5PersistenceRepository>();

        public WebContextHolder Context => DbContext.Context;
        protected ContextHolder DbContext { get; private set; }

        /// <summary>
        /// TryAdd keeps the first repository registered for a context Guid. If one is already
        /// there, this instance is not added and GetInstance keeps returning the earlier one. A
        /// null dbContext throws when its Context is read, and the error is logged and rethrown.
        /// </summary>
        public PardakhtBankVersion5PersistenceRepository(ContextHolder dbContext)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    _instance.TryAdd(dbContext.Context.Guid, this);

                    DbContext = dbContext;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when no repository was registered for the Guid.
        /// </summary>
        // Version 5 payments are read only: the members that write, or that read by Guid, are not supported here.
        public Task<List<PardakhtBankBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtBankBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();

        public static PardakhtBankVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtBankVersion5PersistenceRepository item = null;
            try
            {
                _instance.TryGetValue(contextGuid, out item);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return item;
        }

        public IItemAsyncMapper<PardakhtBank, PardakhtBankBusiness> MapFromDatabase { get; }
        public IItemAsyncMapper<PardakhtBankBusiness, PardakhtBank> MapToDatabase { get; }

        /// <summary>
        /// Copies each column only when it is not DBNull, so a null column leaves that property at
        /// its default. The direct casts need the exact column types (Guid, decimal, DateTime); any
        /// other type throws InvalidCastException, which is logged and rethrown.
        /// </summary>
        private WebPardakhtBank LoadData(DbDataReader dr)
        {
            WebPardakhtBank item = new WebPardakhtBank();
            try
            {
                if (dr["BankMoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["BankMoeinGuid"];
                }

                if (dr["BankTafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["BankTafsilGuid"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    item.Price = (decimal)dr["Price"];
                }

                if (dr["Guid"] != DBNull.Value)
                {
                    // The Guid is read through its string form and parsed, so a column whose text
                    // is not a Guid makes Guid.Parse throw a FormatException.
                    item.Guid = Guid.Parse((dr["guid"]).ToString());
                }

                if (dr["DateM"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["DateM"];
                }

                if (dr["Number"] != DBNull.Value)
                {
                    item.Number = dr["Number"].ToString();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return item;
        }

        public async Task<List<WebPardakhtBank>> GetAllAsync(int pardakhtId, CancellationToken token, string tranName = "")
        {
            List<WebPardakhtBank> list = new List<WebPardakhtBank>();
            var retVal = new ReturnedSaveFuncInfo();

            // The context is fetched outside the try block, so a failure here is not logged and
            // the finally block's dispose does not run.
            var db = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                using var dr =
                    await db.ExecuteReaderAsync("sp_PardakhtBank_SelectRows",
                                new List<SqlParameter> { new SqlParameter("@PardakhtID", pardakhtId) }
                                , tranName, default
                                , CommandType.StoredProcedure)
                            .ConfigureAwait(false);

                retVal.AddReturnedValue(token);
                // When the first AddReturnedValue call leaves retVal with an error, no rows are
                // read and the empty list is returned.
                if (!retVal.HasError)
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        list.Add(LoadData(dr));
                    }

                    retVal.AddReturnedValue(token);
                    dr.Close();

                    if (retVal.HasError)
                    {
                        return list;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            finally
            {
                // A context opened for a named transaction is not disposed here; only calls made
                // without a transaction name release it when they finish.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync().ConfigureAwait(false);
                }
            }

            return list;
        }


        public bool IsDisposed => _isDisposed;

        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set before any cleanup, so a second Dispose call returns at once
                // even if the first one threw partway through.
                _isDisposed = true;

                // Removing through ICollection<KeyValuePair>.Remove deletes an entry only when
                // both key and value match, so a different repository stored under the same Guid
                // is left in place. A ConcurrentDictionary may be changed while it is being
                // enumerated.
                foreach (var entry in _instance)
                {
                    if (entry.Value == this)
                        ((ICollection<KeyValuePair<string, PardakhtBankVersion5PersistenceRepository>>)_instance).Remove(entry);
                }

                // DbContext is null afterwards, so Context and GetAllAsync must not be called on a
                // disposed repository.
                this.DbContext?.Dispose();
                this.DbContext = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
