/*
 * Turns a list of attendance records into a SQL Server table load inside the caller's transaction.
 * SaveAsync truncates RecordAllDevice and collapses the records into one row per DeviceNo,
 * PersonNo, FixedDateM and IdTraffic. It converts those rows to a DataTable with the ToDataTable
 * extension, then bulk copies them with UpdateDBWithNewDtUsingSQLBulkCopy, which returns a text
 * report of row counts. Every command runs on the transaction's connection, so the caller commits
 * or rolls back the whole load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SmartAssembly.Attributes;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.Other
{

    [Serializable()]
    [DoNotPrune, DoNotObfuscate]
    public static class BulkData
    {
        /// <summary>
        /// Builds one column per public property and one row per item. The table is named
        /// pTableName, or after the element type when pTableName is empty. On an exception the
        /// error is logged and the table built so far is returned instead of throwing.
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> collection, string pTableName)
        {
            var theType = typeof(T);
            var tableProperties = theType.GetProperties();
            var xTableName = theType.Name;
            if (pTableName != "") xTableName = pTableName;
            DataTable dt = new DataTable(xTableName);
            try
            {
                foreach (var prop in tableProperties)
                {
                    Type type = prop.PropertyType;
                    // A Nullable<T> property gets a column of type T, because a DataTable column
                    // cannot hold a Nullable type; any other generic type also maps to its first
                    // type argument.
                    if (type.IsGenericType)
                        type = type.GetGenericArguments()[0];

                    dt.Columns.Add(prop.Name, type);
                }
                foreach (T item in collection)
                {
                    DataRow row = dt.NewRow();
                    row.BeginEdit();
                    foreach (var prop in tableProperties)
                    {
                        // Null property values are skipped, so those cells keep DBNull.
                        if (prop.GetValue(item, null) != null)
                        {
                            row[prop.Name] = prop.GetValue(item, null);
                        }
                    }
                    row.EndEdit();
                    dt.Rows.Add(row);
                }
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e,"","ToDataTable");
            }
            return dt;
        }

        
        /// <summary>
        /// Bulk copies the table into the named SQL table and reports the starting count, the
        /// ending count and their difference. For example, counts of 0 and then 120 give "120 rows
        /// were added." Failures are logged with the last step reached and rethrown.
        /// </summary>
        private static string UpdateDBWithNewDtUsingSQLBulkCopy(SqlTransaction tr, DataTable TheLocalDtToPush,  string TheOnlineSQLTableName)
        {
            // Holds the number of the step reached, so the logged error shows where the copy
            // stopped.
            int xtest = 0;
            string output = "";
            try
            {

                using (SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM " + TheOnlineSQLTableName + ";", tr.Connection, tr))
                {
                    long RowCount = Convert.ToInt32(cmd.ExecuteScalar());
                    xtest = 2;
                    string newline = "\r\n";
                    output = string.Format("Starting row count = {0}", RowCount) + newline;
                    output = output + "==================================================" + newline;


                    using (SqlBulkCopy sbc = new SqlBulkCopy(tr.Connection,  SqlBulkCopyOptions.Default,tr))
                    {
                        xtest = 3;
                        sbc.DestinationTableName = TheOnlineSQLTableName;    //or whatever the destination table is named

                        xtest = 4;
                        // Mappings come from the columns of recordAllDevice in the order
                        // sys.columns returns them, with i as the destination ordinal. Only
                        // columns whose name (field 1 of sys.columns) also exists in the DataTable
                        // are mapped.
                        using (SqlCommand cmdDt = new SqlCommand("SELECT * FROM sys.columns WHERE object_id = OBJECT_ID('recordAllDevice') ", tr.Connection, tr))
                        {
                            using (SqlDataReader dr = cmdDt.ExecuteReader())
                            {
                                if (dr.HasRows)
                                {
                                    int i = -1;
                                    while (dr.Read())
                                    {
                                        i++;
                                        var xName = dr.GetString(1);
                                        if (TheLocalDtToPush.Columns.Contains(xName)) sbc.ColumnMappings.Add(TheLocalDtToPush.Columns.IndexOf(xName), i);
                                    }
                                }

                                //close data reader
                                dr.Close();
                                // The reader is closed first because the connection cannot run the
                                // bulk copy while a reader is open on it, unless MARS is enabled.
                                sbc.WriteToServer(TheLocalDtToPush);
                                xtest = 7;
                                // Reuses the same COUNT command after the copy to get the ending
                                // count.
                                long RowCountNew = Convert.ToInt32(cmd.ExecuteScalar());
                                xtest = 8;
                                output = output + "Ending row count = " + RowCountNew + newline;
                                output = output + "==================================================" + newline;
                                output = output + (RowCountNew - RowCount).ToString() + " rows were added." + newline;
                                output = output + "New Customers Was updated successfully" + newline + "END OF PROCESS !";
                                return output;
                            }
                        }
                        
                    }
                   
                   
                }

            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e, $"line= {xtest},TheOnlineSQLTableName={TheOnlineSQLTableName}", "UpdateDBWithNewDtUsingSQLBulkCopy");
               
                throw;
            }
           
        }

        /// <summary>
        /// Truncates [dbo].[RecordAllDevice] and then loads the grouped records in the same
        /// transaction. The returned string is the bulk copy report. Errors are logged with the
        /// report so far and rethrown, so the caller can roll back.
        /// </summary>
        internal static async Task<string> SaveAsync(SqlTransaction tr, List<RecordAllDevice> plst, string tableName = "", CancellationToken token = default)
        {
            string xstr="";
            try
            {
                
                SqlCommand cmd=new SqlCommand("truncate table [dbo].[RecordAllDevice]", tr.Connection, tr);
                cmd.CommandType=CommandType.Text;
                using (cmd)
                {
                    await cmd.ExecuteNonQueryAsync(token);
                    // Each group yields one row with a fresh SavePk and with HourMadrese set to
                    // the earliest DateTimeLogM. For example, three logs with the same DeviceNo,
                    // PersonNo, FixedDateM and IdTraffic at 08:05, 08:01 and 08:10 become one row
                    // at 08:01.
                    var saveItems = plst.GroupBy(p => new { p.DeviceNo, p.PersonNo, p.FixedDateM, p.IdTraffic })
                       .Select(p => new { SavePk = Guid.NewGuid(), HourMadrese = p.Min(x => x.DateTimeLogM), p.Key.DeviceNo, p.Key.PersonNo, p.Key.IdTraffic })
                       .ToList();

                    // With the default empty tableName, the DataTable and therefore the bulk copy
                    // destination take the element type's name.
                    var xdt = saveItems.ToDataTable(tableName);
                    xstr = UpdateDBWithNewDtUsingSQLBulkCopy(tr, xdt, xdt.TableName);
                }
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e, "xstr=" + xstr, "SaveAsync");
                throw;
            }

            return xstr;
        }
    }

}
