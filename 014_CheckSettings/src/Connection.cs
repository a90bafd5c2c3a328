/*
 * Shares one lazily opened OleDb connection to a Jet database file whose path comes from the MDB
 * registry value. Every command from Cmd runs on that connection. Setting MDB clears the cache so
 * the next call connects to the new path.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace CheckSettings
{
    /// <summary>
    /// مدیرت اتصال به جداول
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Holds the single connection for all callers between calls.
        /// </summary>
        static OleDbConnection _OLEDBCN;

        /// <summary>
        /// ایجاد اتصال به بانک
        /// </summary>
        public static OleDbConnection OLEDBCN()
        {
            try
            {
                if (_OLEDBCN == null)
                {
                    _OLEDBCN = new OleDbConnection(ConnectionString);

                }

                // This reopens a closed connection that is already cached rather than creating a
                // new one.
                if (_OLEDBCN.State != ConnectionState.Open)
                {
                    _OLEDBCN.Open();
                }

                return _OLEDBCN;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // If Open throws, the error is logged and the connection is returned unopened, or
                // null if its constructor threw.
                return _OLEDBCN;
            }
        }

        /// <summary>
        /// ایجاد کامند بر اساس اتصال جاری
        /// </summary>
        public static OleDbCommand Cmd()
        {
            return new OleDbCommand("", OLEDBCN());
        }

        public static OleDbCommand Cmd(string text)
        {
            return new OleDbCommand(text, OLEDBCN());
        }


        public static string ConnectionString
        {
            get
            {
                return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + MDB;
            }
        }

        public static string MDB
        {
            get
            {
                var _s = CLSRegistry.Read("MDB");
                // An empty or whitespace-only value falls back to Checkprint.mdb in the data
                // directory.
                if (_s.Trim() == "")
                {
                    return "|DataDirectory|\\Checkprint.mdb";

                }


                else
                {
                    return _s;
                }
            }
            set
            {
                CLSRegistry.Write("MDB", value);
                // This makes OLEDBCN build the next connection from the updated path.
                _OLEDBCN = null;

            }
        }
    }

}
