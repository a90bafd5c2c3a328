/*
 * Reads the user tables of a SQL Server database from sys.objects joined to sys.schemas and wraps
 * each row as an ISqlServerTableInformation. Rows become objects through the reader constructor,
 * and the static GetAllAsync can narrow the list to given table names. The instance GetAllAsync
 * only resolves a connection string from ContextGuid and delegates. Objects built from a guid
 * therefore act as entry points, while reader-built ones carry the table data.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
namespace JallaLio.AssistanceClasses
{
    public class SqlServerTableInformation: ISqlServerTableInformation
    {
        public long TableId { get; private set; }
        public string TableName { get; private set; }
        public string SchemaName { get; private set; }
        public DateTime CreateDate { get; private set; }

        public string ContextGuid { get; set; }

        public SqlServerTableInformation(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public SqlServerTableInformation(SqlDataReader dr)
        {
            LoadData(dr);
        }
        /// <summary>
        /// Copies one row's columns into the properties. A conversion failure is logged, and any
        /// properties not yet set keep their defaults.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
               
                TableId = dr["TableId"].ToString().ParseToLong();
                CreateDate = dr["TableCreation"].ToString().ParseToDate();
                TableName = dr["TableName"].ToString();
                SchemaName = dr["SchemaName"].ToString();
            }
            catch (Exception e)
            {

                Log.Error(e,"");
            }
           
        }
       
        public async Task<List<ISqlServerTableInformation>> GetAllAsync(params string[] tableNames)
        {
            return await GetAllAsync(ContextGuid.GetSqlConnectionString(), tableNames);
        }
        /// <summary>
        /// Returns every user table when no non-empty name is given. Otherwise it returns only
        /// tables whose name matches one of tableNames, ignoring case; the schema is not part of
        /// the comparison.
        /// </summary>
        public static async Task<List<ISqlServerTableInformation>> GetAllAsync(string connectionString,params string[] tableNames)
        {
            List<ISqlServerTableInformation> ret = new();
            try
            {
                var tbNames = new List<string>();
                if (tableNames?.Any() == true)
                {
                    foreach (var q in tableNames)
                    {
                        // Square brackets are stripped, so a quoted name such as "[Orders]" is
                        // compared as "Orders".
                        if (q.Contains("[") || q.Contains("]"))
                        {
                            tbNames.Add(q.Replace("[", "").Replace("]", ""));
                        }
                        else
                        {
                            tbNames.Add(q);
                        }
                    }
                }
                if (tbNames.Count <= 0)
                    tbNames.AddRange(tableNames);

                using var cn = new SqlConnection(connectionString);

                using var cmd = new SqlCommand(" select\tsys.objects.object_id as TableId, \t\tsys.schemas.name as SchemaName, \t\tsys.objects.name as TableName, \t\tsys.objects.create_date as TableCreation  from\tsys.objects inner join sys.schemas on sys.schemas.schema_id=sys.objects.schema_id  where\tsys.objects.type='u' ", cn);
                // The open step is given 60 seconds. If it fails for any reason, the empty list is
                // returned without logging, unlike later errors.
                CancellationTokenSource cts = new(TimeSpan.FromMilliseconds(60000));

                try
                {
                    await cn.OpenAsync(cts.Token);
                }
                catch
                {
                    return ret;
                }

                using var dr = await cmd.ExecuteReaderAsync();
                while (await dr.ReadAsync())
                {
                    ret.Add(new SqlServerTableInformation(dr));
                }
                // Filtering happens in memory after all tables are read, so the query itself never
                // depends on the names.
                if (tbNames?.Any(tableName => !string.IsNullOrEmpty(tableName)) == true)
                {
                    tbNames = tbNames.Distinct().Select(p => p.ToLower()).ToList();
                    // Names are lowered once, and each table name is lowered per check. For
                    // example, filter "orders" keeps a table named "Orders" in any schema.
                    ret = ret?.Where(p => tbNames.Contains(p.TableName.ToLower()))?.ToList();
                }

                dr.Close();
                cn.Close();
            }
            catch (Exception e)
            {
                // Errors outside the open step, including reader failures, are logged and then
                // rethrown to the caller.
                Log.Error(e, "");
                throw;
            }


            return ret;
        }
    }
}
