/*
 * Renames the tables and columns of a DataSet through En2Fa.ConvertFA. SetDSDefaults first copies
 * the DataSet by writing it with its schema to a file named Temp1 and reading it back, so the
 * caller's DataSet keeps its names. SetLanguage then renames each table of that copy in place, and
 * TableName adds number suffixes when two columns translate to the same name.
 */
using System;
using System.Data;
using System.Linq;
using PacketParser.Entities;

namespace CheckPrint.CheckPrinter.OtherClass
{
    public class StiPrint
    {
        public static DataSet SetDSDefaults(DataSet ds)
        {
            try
            {
                // Writing the schema keeps column types in the reread copy; the relative file name
                // is overwritten on every call.
                ds.WriteXml("Temp1", XmlWriteMode.WriteSchema);
                var newds = new DataSet();
                newds.Clear();
                newds.ReadXml("Temp1");
                return SetLanguage(newds);
            }
            catch (Exception Ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Ex);
                return new DataSet();
            }
        }
        public static DataSet SetLanguage(DataSet ds)
        {
            try
            {
                foreach (DataTable t in ds.Tables)
                {
                    TableName(t);
                }
                return ds;
            }
            catch (Exception Ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Ex);
                return new DataSet();
            }
        }
        private static DataTable TableName(DataTable t)
        {
            try
            {
                // Holds the final name of each column handled so far, used to detect translated
                // names that clash.
                var lrow = new string[t.Columns.Count];
                var rowId = 0;
                t.TableName = En2Fa.ConvertFA(t.TableName);
                foreach (DataColumn dc in t.Columns)
                {
                    var col = En2Fa.ConvertFA(dc.ColumnName);
                    if (!lrow.Contains(col))
                    {
                        dc.ColumnName = En2Fa.ConvertFA(dc.ColumnName);
                    }
                    else
                    {
                        // On a clash the smallest free suffix from 1 up is added, so a second
                        // translated "X" becomes "X1".
                        var exment = 1;
                        while (lrow.Contains(col + exment))
                        {
                            exment += 1;
                        }

                        dc.ColumnName = En2Fa.ConvertFA(dc.ColumnName) + exment;
                        col += exment;
                    }
                    // The name as applied, suffix included, is recorded, so a third "X" becomes
                    // "X2".
                    lrow[rowId] = col;
                    rowId += 1;
                }
                return t;
            }
            catch (Exception Ex)
            {
                // Errors are logged and an empty table is returned, which SetLanguage discards, so
                // the table may be left partly renamed.
                WebErrorLog.ErrorLogInstance.StartLog(Ex);
                return new DataTable();
            }
        }
    }

}
