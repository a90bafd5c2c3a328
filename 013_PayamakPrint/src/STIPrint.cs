/*
 * Makes an independent copy of a DataSet by writing it to an XML file with its schema and reading
 * it back. It then renames every table and column through EN2FA.ConvertFA. SetDSDefaults is the
 * entry point, SetLanguage walks the tables, and TableName renames one table's columns while
 * adding numeric suffixes so the converted names stay distinct. Errors are logged and an empty
 * DataSet or DataTable is returned.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using PacketParser.Entities;

namespace PayamakPrint
{
    public class STIPrint
    {
        private static DSPrint PrintData = new DSPrint();

        public static System.Data.DataSet SetDSDefaults(System.Data.DataSet DS)
        {
            System.Data.DataSet DataSet = default;
            try
            {
                // Writing the schema with the data lets ReadXml rebuild the column types, not just
                // text values. The file "Temp1" is relative to the working directory and is
                // overwritten on each call.
                DS.WriteXml("Temp1", XmlWriteMode.WriteSchema);
                System.Data.DataSet D = new System.Data.DataSet();
                D.Clear();
                D.ReadXml("Temp1");
                D = SetLanguage(D);
                return D;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SetDSDefaults", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\STIPrint.vb", 15);
                DataSet = new System.Data.DataSet();
            }

            return DataSet;
        }

        private static System.Data.DataSet SetLanguage(System.Data.DataSet DS)
        {
            // The returned table is ignored, because TableName renames each table in place.
            foreach (DataTable T in DS.Tables)
                TableName(T);
            return DS;
        }

        private static System.Data.DataTable TableName(System.Data.DataTable T)
        {
            System.Data.DataTable DataTable = default;
            try
            {
                // A records the converted names already assigned, one slot per column, filled in
                // order through CN. Slots not yet filled stay null, so Contains only checks
                // earlier columns.
                var A = new string[T.Columns.Count - 1 + 1];
                int CN = 0;
                T.TableName = EN2FA.ConvertFA(T.TableName);
                foreach (DataColumn C in T.Columns)
                {
                    string UC = EN2FA.ConvertFA(C.ColumnName);
                    // For example, if two columns both convert to X, the first keeps X. The second
                    // finds X taken, tries X1, which is free, and becomes X1. A third would become
                    // X2.
                    if (A.Contains(UC) == false)
                    {
                        try
                        {
                            // If setting the name throws, the column keeps its old name, but UC is
                            // still recorded in A.
                            C.ColumnName = EN2FA.ConvertFA(C.ColumnName);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else
                    {
                        int Rep = 1;
                        while (A.Contains(UC + Rep))
                            Rep += 1;
                        // A throw here goes to the outer catch. Since SetLanguage ignores the
                        // returned table, renames made before the failure remain on the table.
                        C.ColumnName = EN2FA.ConvertFA(C.ColumnName) + Rep;
                        UC = UC + Rep;
                    }

                    A[CN] = UC;
                    CN += 1;
                }

                return T;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "TableName", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\STIPrint.vb", 52);
                DataTable = new System.Data.DataTable();
            }

            return DataTable;
        }
    }
}
