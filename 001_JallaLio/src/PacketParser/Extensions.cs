/*
 * Converts legacy System.Data.SqlClient parameters into Microsoft.Data.SqlClient ones, reaches
 * per-context cache objects through a context GUID string, and adds small LINQ and EF Core
 * model-builder helpers. Every cache-related method resolves its cache through ClsCache.GetCache
 * keyed by that string. GetSqlConnectionString and GetDatabaseContextAsync read the first entry of
 * the cache's DatabaseManager collection as a ContextHolder. BeginTransactionAsync opens a named
 * transaction on one of three database managers, and TransactionDestinyAsync hands a transaction
 * name and an error flag to ClsCache.TransactionDestiny. Both transaction methods report failures
 * inside a ReturnedSaveFuncInfo instead of throwing, apart from an empty context GUID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using EntityCache;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SqlParameter = Microsoft.Data.SqlClient.SqlParameter;

namespace PacketParser
{
    public static class Extensions
    {
        #region SqlParameter
        /// <summary>
        /// SqlParameter here is the Microsoft.Data.SqlClient type because of the alias in the
        /// usings. Each listed property is copied onto a new instance, and a null or empty input
        /// yields an empty array rather than null.
        /// </summary>
        public static SqlParameter[] CastToMicrosoft(this IEnumerable<System.Data.SqlClient.SqlParameter> sqlParameters)
        {
            var res = new List<SqlParameter>();

            if (sqlParameters != null && sqlParameters.Any())
            {
                foreach (var p in sqlParameters)
                {
                    res.Add(new SqlParameter()
                    {
                        ParameterName = p.ParameterName,
                        SqlDbType = p.SqlDbType,
                        CompareInfo = p.CompareInfo,
                        Direction = p.Direction,
                        IsNullable = p.IsNullable,
                        LocaleId = p.LocaleId,
                        Offset = p.Offset,
                        Precision = p.Precision,
                        Scale = p.Scale,
                        Size = p.Size,
                        SourceColumn = p.SourceColumn,
                        SourceColumnNullMapping = p.SourceColumnNullMapping,
                        SourceVersion = p.SourceVersion,
                        SqlValue = p.SqlValue,
                        TypeName = p.TypeName,
                        UdtTypeName = p.UdtTypeName,
                        Value = p.Value,
                        XmlSchemaCollectionDatabase = p.XmlSchemaCollectionDatabase,
                        XmlSchemaCollectionName = p.XmlSchemaCollectionName,
                        XmlSchemaCollectionOwningSchema = p.XmlSchemaCollectionOwningSchema
                    });
                }
            }

            return res.ToArray();
        }
        #endregion

        #region ClsCache
        /// <summary>
        /// برای اتصال به دیتابیس کش استفاده می گردد
        /// در صورت وجود دیتابیس و نداشتن مشکل رشته اتصال به دیتابیس برمی گردانیم 
        /// در غیر اینصورت نال برمی گردد
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <returns></returns>
        public static string GetSqlConnectionString(this string contextGuid)
        {
            // A null or empty GUID throws NullReferenceException carrying the parameter name, not
            // ArgumentNullException.
            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));
            
            // A missing cache raises ArgumentException with the cache history appended. Any
            // failure after this point is logged and swallowed instead.
            if (contextGuid.GetCahce() == null)
                throw new ArgumentException($"cache for contextGuid({contextGuid}) does not exists . ClsCache.GetCacheHistory:{ClsCache.GetCacheHistory(contextGuid) }");

            // part records how far the try block got, so the log shows the failing step: 0 while
            // reading DatabaseManager, 1 after the read, 2 while taking the first entry. Any
            // exception falls through to the null return at the end.
            int part = 0;
            try
            {
                var databaseManagers = contextGuid.GetCahce().DatabaseManager;
                part = 1;
                if (databaseManagers == null || !databaseManagers.Any())
                    return null;
                part = 2;
                // The as-cast makes a first entry that is not a ContextHolder return null rather
                // than throw.
                return (databaseManagers?.FirstOrDefault() as ContextHolder)?.ConnectionString;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, $"{part}", nameof(GetSqlConnectionString));
            }

            return null;
        }
        /// <summary>
        /// بوجود آمدن شئی در دیتابیس کش را بر میگرداند
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <returns></returns>
        public static ClsCache GetCahce(this string contextGuid)
        {
            // Returns whatever ClsCache.GetCache gives. GetSqlConnectionString treats a null
            // result as a missing cache.
            return ClsCache.GetCache(contextGuid);
        }

        public static async Task<BaseModelContext> GetDatabaseContextAsync(this string contextGuid, string tranName)
        {
            #region Check

            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));
            if (string.IsNullOrEmpty(tranName))
                throw new NullReferenceException(nameof(tranName));

            #endregion

            #region Body

            try
            {
                // There is no cache null check here. If GetCahce returns null, dereferencing
                // DatabaseManager throws, and the catch below logs and rethrows it.
                var databaseManagers = contextGuid.GetCahce().DatabaseManager;
                if (databaseManagers == null || !databaseManagers.Any())
                    return null;

                // A direct cast is used here, so a first entry of another type throws
                // InvalidCastException, which is logged and rethrown.
                return await ((ContextHolder)databaseManagers.FirstOrDefault()).GetContextAsync(tranName).ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown without being logged. Every other exception is
                // logged first and then rethrown.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "", nameof(GetDatabaseContextAsync));
                throw;
            }

            #endregion
        }

        /// <summary>
        /// The caller-info parameters are filled in at the call site with the caller's member, file
        /// and line. They are forwarded to the database manager along with the name and timeout.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> BeginTransactionAsync(
            this string contextGuid,
            string tranName,
            int timeout = 60000,
            EnCacheConfig config = EnCacheConfig.Accounting,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0
            )
        {
            #region Check

            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));

            #endregion

            #region Body

            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A blank transaction name is replaced with a fresh GUID string, so unnamed calls
                // never share a name.
                if (string.IsNullOrEmpty(tranName))
                    tranName = Guid.NewGuid().ToString();

                // Accounting uses AccDatabaseManager, Global uses GlobalDatabaseManager and
                // Advertise uses AdvDatabaseManager. Any other value leaves res with no returned
                // value and no error.
                switch (config)
                {
                    case EnCacheConfig.Accounting:
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeout, memberName, sourceFilePath, sourceLineNumber).ConfigureAwait(false));
                        break;
                    case EnCacheConfig.Global:
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName, timeout, memberName, sourceFilePath, sourceLineNumber).ConfigureAwait(false));
                        break;
                    case EnCacheConfig.Advertise:
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName, timeout, memberName, sourceFilePath, sourceLineNumber).ConfigureAwait(false));
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and stored in res instead of propagating, so callers must
                // inspect the result to detect failure.
                WebErrorLog.Instance.StartLog(e, "", nameof(BeginTransactionAsync));
                res.AddReturnedValue(e);
            }

            return res;

            #endregion
        }

        public static async Task<ReturnedSaveFuncInfo> TransactionDestinyAsync(
            this string contextGuid,
            string tranName,
            bool hasError)
        {
            #region Check

            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));

            #endregion

            #region Body

            var res = new ReturnedSaveFuncInfo();
            try
            {
                // tranName is passed through unchecked here, unlike BeginTransactionAsync, which
                // replaces a blank name.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, hasError).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "", nameof(TransactionDestinyAsync));
                res.AddReturnedValue(e);
            }

            return res;

            #endregion
        }

        #endregion

        /// <summary>
        /// Returns defaultValue for a null or empty source, otherwise Enumerable.Min. For example,
        /// {3, 1, 2} gives 1, and an empty int sequence with default -1 gives -1. The source is
        /// enumerated twice, once by Any and once by Min.
        /// </summary>
        public static T MinOrDefault<T>(this IEnumerable<T> source,
            T defaultValue)
        {
            if (source == null || !source.Any())
                return defaultValue;

            return source.Min();
        }

        /// <summary>
        /// Same contract as MinOrDefault with Enumerable.Max. For example, {3, 1, 2} gives 3.
        /// </summary>
        public static T MaxOrDefault<T>(this IEnumerable<T> source,
           T defaultValue)
        {
            if (source == null || !source.Any())
                return defaultValue;

            return source.Max();
        }

        public static ReferenceCollectionBuilder OnDeleteNoAction(this ReferenceCollectionBuilder builder)
        {
            // Configures the one-to-many relationship so that deleting the principal takes no
            // database action on dependent rows.
            return builder.OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }

        public static ReferenceCollectionBuilder NotRequiredInSqlite(this ReferenceCollectionBuilder builder)
        {
            // Applies no configuration and returns the builder unchanged, so chained calls keep
            // working.
            return builder;
        }

        public static ReferenceReferenceBuilder OnDeleteNoAction(this ReferenceReferenceBuilder builder)
        {
            // Same as the collection overload, for a one-to-one relationship.
            return builder.OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }

        public static IndexBuilder IsCluster(this IndexBuilder builder, bool isCluster = true)
        {
            // Forwards to the SQL Server IsClustered extension. Passing false explicitly marks the
            // index as nonclustered.
            return builder.IsClustered(isCluster);
        }

        public static KeyBuilder IsCluster(this KeyBuilder builder, bool isCluster = true)
        {
            // Same as the index overload, applied to a key.
            return builder.IsClustered(isCluster);
        }
    }
}
