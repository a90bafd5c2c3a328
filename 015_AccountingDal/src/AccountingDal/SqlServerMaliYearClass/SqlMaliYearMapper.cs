/*
 * Copies a fiscal-year record field by field into a destination, creating one when none is given,
 * and returns the result as an already completed task. MapListAsync hands whole sequences to
 * MapperUtilities together with this mapper. MapAsync itself does not use the context key, the
 * transaction name or the cancellation token.
 */
using AccountingDal.SqlServerMaliYearClass;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SqlServerMaliYearClass
{
    public class SqlMaliYearMapper : IItemAsyncMapper<SqlMaliYears, SqlMaliYears>
    {
        /// <summary>
        /// The mapper keeps no state, so this single shared instance can serve all callers.
        /// </summary>
        public static SqlMaliYearMapper Instance { get; private set; } = new SqlMaliYearMapper();

        public Task<SqlMaliYears> MapAsync(string contextGuid, SqlMaliYears source, SqlMaliYears destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when a destination was passed; that
                // destination object is left unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A given destination is filled in place and returned, so the caller's own object
                // is changed.
                if (destination == null)
                {
                    destination = new SqlMaliYears();
                }

                #region
                destination.Guid = source.Guid;
                destination.MaliYearName = source.MaliYearName;
                destination.CreateTime = source.CreateTime;
                destination.DataBasePath = source.DataBasePath;
                destination.ConnectionString = source.ConnectionString;
                destination.ST = source.ST;
                destination.TypeApp = source.TypeApp;
                destination.StartDateSanad = source.StartDateSanad;
                destination.EndDateSanad = source.EndDateSanad;
                destination.MaliYear = source.MaliYear;
                destination.Ordinal = source.Ordinal;
                destination.GlobalSetting = source.GlobalSetting;
                destination.Policy = source.Policy;
                // The backup name is cleared rather than copied, so every mapped record has an
                // empty BackUpFullName.
                destination.BackUpFullName = "";
                #endregion
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<SqlMaliYears>> MapListAsync(string contextGuid, IEnumerable<SqlMaliYears> source, List<SqlMaliYears> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
