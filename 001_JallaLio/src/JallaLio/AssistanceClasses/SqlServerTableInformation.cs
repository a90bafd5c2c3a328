/*
 * Lists the user tables of a SQL Server database, each with its object id, schema, name and
 * creation date. The list can be filtered to given table names. The instance overloads resolve a
 * connection string from ContextGuid and delegate to the static overload. The static overload
 * reads all rows from sys.objects joined to sys.schemas, builds one object per row, and then
 * filters in memory. Errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.AssistanceClasses
{
    public class SqlServerTableInformation : ISqlServerTableInformation
    {
        public long TableId { get; private set; }
        public string TableName { get; private set; }
        public string SchemaName { get; private set; }
        public DateTime CreateDate { get; private set; }

        public string ContextGuid { get; set; }


        /// <summary>
        /// The instance overloads of GetAllAsync need ContextGuid, so instances created this way
        /// are the ones used for querying.
        /// </summary>
        public SqlServerTableInformation(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public SqlServerTableInformation(SqlDataReader dr)
        {
            LoadData(dr);
        }

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // The column names must match the aliases in the query below. A read or parse
                // failure is logged and swallowed, leaving the remaining properties unset.
                TableId = dr["TableId"].ToString().ParseToLong();
                CreateDate = dr["TableCreation"].ToString().ParseToDate();
                TableName = dr["TableName"].ToString();
                SchemaName = dr["SchemaName"].ToString();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }

        /// <summary>
        /// Resolves the connection string from ContextGuid through GetSqlConnectionString.
        /// </summary>
        public Task<List<ISqlServerTableInformation>> GetAllAsync(CancellationToken token, params string[] tableNames)
        {
            return GetAllAsync(ContextGuid.GetSqlConnectionString(), token, tableNames);
        }

        /// <summary>
        /// The explicit interface member passes CancellationToken.None, so interface callers cannot
        /// cancel.
        /// </summary>
        Task<List<ISqlServerTableInformation>> ISqlServerTableInformation.GetAllAsync(params string[] tableNames)
            => GetAllAsync(CancellationToken.None, tableNames);

        public static Task<List<ISqlServerTableInformation>> GetAllAsync(string sqlConnectionString, params string[] tableNames)
            => GetAllAsync(sqlConnectionString, CancellationToken.None, tableNames);

        public static async Task<List<ISqlServerTableInformation>> GetAllAsync(string connectionString,
            CancellationToken token,
            params string[] tableNames)
        {
            try
            {
                var ret = new List<ISqlServerTableInformation>();
                var normalTableNames = new List<string>();
                if (tableNames?.Any() == true)
                {
                    foreach (var tableName in tableNames)
                    {
                        // Square brackets are removed wherever they appear, and only the bare
                        // table name is compared later, so "[Users]" becomes "Users". A
                        // schema-qualified name such as "dbo.Users" matches nothing.
                        if (tableName.Contains("[") || tableName.Contains("]"))
                        {
                            normalTableNames.Add(tableName.Replace("[", "").Replace("]", ""));
                        }
                        else
                        {
                            normalTableNames.Add(tableName);
                        }
                    }
                }

                // Reached only when no names are given; a null array makes AddRange throw,
                // which is then logged and rethrown.
                if (normalTableNames.Count <= 0)
                {
                    normalTableNames.AddRange(tableNames);
                }

                using (var cn = new SqlConnection(connectionString))
                {
                    // type 'u' selects user tables only; every user table is returned, and name
                    // filtering happens afterwards in memory.
                    using (var cmd = new SqlCommand(@" select
	sys.objects.object_id as TableId, 
		sys.schemas.name as SchemaName, 
		sys.objects.name as TableName, 
		sys.objects.create_date as TableCreation
from
	sys.objects inner join sys.schemas on sys.schemas.schema_id=sys.objects.schema_id
where
	sys.objects.type='u'
", cn))
                    {
                        // An open failure is logged here and again by the outer catch before it
                        // reaches the caller.
                        try
                        {
                            await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            WebErrorLog.Instance.StartLog(e, "");
                            throw;
                        }


                        using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                        {
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                                ret.Add(new SqlServerTableInformation(dr));


                            // Filtering applies only when at least one non-empty name was given;
                            // otherwise every user table is returned.
                            if (normalTableNames?.Any(tableName => !string.IsNullOrEmpty(tableName)) == true)
                            {
                                // Names are deduplicated and lowercased, so the match ignores
                                // case: "[Users]" and "users" both reduce to "users" and match a
                                // table named "USERS".
                                normalTableNames = normalTableNames.Distinct().Select(p => p.ToLower()).ToList();
                                ret = ret?.Where(p => normalTableNames.Contains(p.TableName.ToLower())).ToList();
                            }


                            dr.Close();
                            cn.Close();


                            return ret;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception, "");
                throw;
            }
        }
    }
}
