/*
 * Extension methods that bridge the two SQL Server client libraries and reach per-context database
 * state held in ClsCache, keyed by a context GUID string. GetSqlConnectionString and
 * GetDatabaseContextAsync both look up the cache for the GUID and use only the first registered
 * database manager, treating it as a ContextHolder. BeginTransactionAsync opens a named
 * transaction on one of three managers chosen by EnCacheConfig, and TransactionDestinyAsync passes
 * a name and an error flag to ClsCache.TransactionDestiny. Both report failures inside a
 * ReturnedSaveFuncInfo instead of throwing, except for an empty context GUID. The rest are small
 * LINQ and Entity Framework Core fluent-configuration helpers.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Serilog;

namespace PacketParser
{
    public static class Extensions
    {
        #region ADO
        /// <summary>
        /// Copies each System.Data.SqlClient parameter, property by property, into a new
        /// Microsoft.Data.SqlClient parameter, so parameters built for the older library can be
        /// passed where DbParameter from the newer one is expected. A null or empty input yields an
        /// empty array, never null.
        /// </summary>
        public static DbParameter[] CastToMicrosoft(this IEnumerable<SqlParameter>? sqlParameters)
        {
            List<DbParameter> dbParameters = new List<DbParameter>();

            if (sqlParameters != null && sqlParameters.Any())
            {
                foreach (SqlParameter sqlParameter in sqlParameters)
                {
                    // Replace strips every '@' from the name, so "@Id" becomes "Id". Initializer
                    // assignments run in the listed order, so Value is assigned after SqlValue and
                    // that later assignment decides what the parameter holds.
                    dbParameters.Add(new Microsoft.Data.SqlClient.SqlParameter
                    {
                        ParameterName = sqlParameter.ParameterName.Replace("@", ""),
                        SqlDbType = sqlParameter.SqlDbType,
                        CompareInfo = sqlParameter.CompareInfo,
                        Direction = sqlParameter.Direction,
                        IsNullable = sqlParameter.IsNullable,
                        LocaleId = sqlParameter.LocaleId,
                        Offset = sqlParameter.Offset,
                        Precision = sqlParameter.Precision,
                        Scale = sqlParameter.Scale,
                        Size = sqlParameter.Size,
                        SourceColumn = sqlParameter.SourceColumn,
                        SourceColumnNullMapping = sqlParameter.SourceColumnNullMapping,
                        SourceVersion = sqlParameter.SourceVersion,
                        SqlValue = sqlParameter.SqlValue,
                        TypeName = sqlParameter.TypeName,
                        UdtTypeName = sqlParameter.UdtTypeName,
                        Value = sqlParameter.Value,
                        XmlSchemaCollectionDatabase = sqlParameter.XmlSchemaCollectionDatabase,
                        XmlSchemaCollectionName = sqlParameter.XmlSchemaCollectionName,
                        XmlSchemaCollectionOwningSchema = sqlParameter.XmlSchemaCollectionOwningSchema
                    });
                }
            }

            return dbParameters.ToArray();
        }
        
        /// <summary>
        /// Returns the connection string of the first database manager cached for the context. An
        /// empty GUID or a GUID with no cache throws. A cache with no managers, a first manager
        /// that is not a ContextHolder, or any exception during the lookup gives null.
        /// </summary>
        public static string? GetSqlConnectionString(this string? contextGuid)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));

            // The message includes ClsCache.GetCacheHistory for the GUID, so the exception carries
            // that history along with the missing-cache error.
            if (GetCahce(contextGuid) == null)
                throw new ArgumentException($"cache for contextGuid({contextGuid}) does not exists . ClsCache.GetCacheHistory:{ClsCache.GetCacheHistory(contextGuid)}");

            // line records the last step reached inside the try block and is logged on failure: 0
            // means the manager lookup threw, 1 the emptiness check, 2 the cast and read.
            int line = 0;
            try
            {
                IEnumerable<IDatabaseManager>? databaseManagers = GetCahce(contextGuid).DatabaseManager;
                line = 1;
                if (databaseManagers == null || !databaseManagers.Any())
                    return null;
                line = 2;
                // The 'as' cast turns a manager of another type into null rather than an
                // exception.
                return (((databaseManagers?.FirstOrDefault()) as ContextHolder)?.ConnectionString);
            }
            catch (Exception x)
            {
                Log.Error(x, "{@line}", line);
            }

            return null;
        }

        public static ClsCache GetCahce(this string? contextGuid)
        {
            return ClsCache.GetCache(contextGuid);
        }

        /// <summary>
        /// Resolves a database context for the named transaction from the first cached manager.
        /// Both arguments must be non-empty. A missing manager list, or any failure other than
        /// ThreadAbortException, is logged and gives null.
        /// </summary>
        public static async Task<BaseModelContext?> GetDatabaseContextAsync(this string? contextGuid, string? tranName)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));

            if (string.IsNullOrEmpty(tranName))
                throw new NullReferenceException(nameof(tranName));

            try
            {
                IEnumerable<IDatabaseManager>? databaseManagers = GetCahce(contextGuid).DatabaseManager;
                if (databaseManagers == null || !databaseManagers.Any())
                    return null;

                // Unlike GetSqlConnectionString this is a direct cast, so a first manager that is
                // not a ContextHolder throws InvalidCastException, which the general catch logs
                // before null is returned.
                return await ((ContextHolder) databaseManagers.FirstOrDefault()!).GetContextAsync(tranName);
            }
            catch (ThreadAbortException)
            {
                // Rethrown so a thread abort is not logged and turned into a null result like
                // other failures.
                throw;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
            }

            return null;
        }

        /// <summary>
        /// Opens a named transaction on one of the cached context's managers and wraps the
        /// manager's result in a ReturnedSaveFuncInfo. Caller information filled in by the compiler
        /// attributes is forwarded to the manager, and timeout (default 60000) is passed through
        /// unchanged.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> BeginTransactionAsync(this string? contextGuid, string? tranName, int timeout = 60000, EnCacheConfig config = EnCacheConfig.Act,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));

            ReturnedSaveFuncInfo res = new();
            try
            {
                // An empty name is replaced by a fresh GUID string, so every transaction opened
                // here has a name.
                if (string.IsNullOrEmpty(tranName))
                    tranName = Guid.NewGuid().ToString();

                // Act selects AccDatabaseManager, Web selects GlobalDatabaseManager and Adv
                // selects AdvDatabaseManager.
                switch (config)
                {
                    case EnCacheConfig.Act:
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeout, memberName, sourceFilePath, sourceLineNumber));
                        break;
                    case EnCacheConfig.Web:
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName, timeout, memberName, sourceFilePath, sourceLineNumber));
                        break;
                    case EnCacheConfig.Adv:
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName, timeout, memberName, sourceFilePath, sourceLineNumber));
                        break;
                    // Any other config value opens nothing and returns an empty result with no
                    // error recorded.
                    default:
                        break;
                }
            }
            catch (Exception x)
            {
                // Failures, including a missing cache, are logged and added to the result instead
                // of propagating, so callers must inspect the returned value to detect them.
                Log.Error(x, "");
                res.AddReturnedValue(x);
            }

            return res;
        }

        /// <summary>
        /// Ends the named transaction through ClsCache.TransactionDestiny, passing hasError on. As
        /// in BeginTransactionAsync, only an empty context GUID throws; other failures are returned
        /// inside the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransactionDestinyAsync(this string contextGuid, string? tranName, bool hasError)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));

            ReturnedSaveFuncInfo res = new();
            try
            {
                // The null-forgiving operator only silences the compiler; a null tranName is
                // passed on as is.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName!, hasError));
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                res.AddReturnedValue(x);
            }

            return res;
        }

        /// <summary>
        /// Returns defaultValue for a null or empty sequence instead of letting Enumerable.Min
        /// throw on an empty one. The sequence is enumerated twice, once by Any and once by Min.
        /// </summary>
        public static T? MinOrDefault<T>(this IEnumerable<T?> source, T? defaultValue)
        {
            if (source == null || !source.Any())
                return defaultValue;

            return source.Min();
        }


        /// <summary>
        /// Mirror of MinOrDefault, using Enumerable.Max.
        /// </summary>
        public static T? MaxOrDefault<T>(this IEnumerable<T?> source, T? defaultValue)
        {
            if (source == null || !source.Any())
                return defaultValue;

            return source.Max();
        }
        #endregion
        #region FLufent API In Code Sqlite improvement

        /// <summary>
        /// Sets a one-to-many relationship's delete behaviour to NoAction, so deleting the
        /// principal does not cascade to its dependents.
        /// </summary>
        public static ReferenceCollectionBuilder OnDeleteNoAction(this ReferenceCollectionBuilder builder)
        {
            return builder.OnDelete(DeleteBehavior.NoAction);
        }

        /// <summary>
        /// Returns the builder unchanged, so it can sit in a fluent chain without altering the
        /// relationship.
        /// </summary>
        public static ReferenceCollectionBuilder NotRequiredInSqlite(this ReferenceCollectionBuilder builder)
        {
            return builder;
        }

        /// <summary>
        /// Same as the collection overload, for one-to-one relationships.
        /// </summary>
        public static ReferenceReferenceBuilder OnDeleteNoAction(this ReferenceReferenceBuilder builder)
        {
            return builder.OnDelete(DeleteBehavior.NoAction);
        }

        /// <summary>
        /// Forwards to EF Core's IsClustered for indexes; the overload below does the same for
        /// keys.
        /// </summary>
        public static IndexBuilder IsCluster(this IndexBuilder builder, bool isCluster = true)
        {
            return builder.IsClustered(isCluster);
        }

        public static KeyBuilder IsCluster(this KeyBuilder builder, bool isCluster = true)
        {
            return builder.IsClustered(isCluster);
        }

        #endregion
    }
}
