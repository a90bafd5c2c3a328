using System;
using System.Data;
using System.Data.SqlClient;
using Serilog;

namespace AccountingDal
{
    /// <summary>
    /// Runs stored procedures and text queries against the database chosen by a context. Each
    /// instance holds its own connection to the database of its context.
    /// </summary>
    public class DbObject_AccountingDal
    {
        /// <summary>
        /// Owned by this instance and not shared with other instances.
        /// </summary>
        private SqlConnection Connection;
        private string connectionString;


        /// <summary>
        /// Resolves the connection string for the given context and points this instance's connection
        /// at it. A failure is logged and rethrown, so a half-built instance never escapes.
        /// </summary>
        public DbObject_AccountingDal(string contextGuid) {
          
                try
                {
                    connectionString = PacketParser.Extensions.GetSqlConnectionString(contextGuid);
                    Connection = new SqlConnection(connectionString);
                }
                catch (Exception x)
                {
                    Serilog.Log.Error(x, "");
                    throw;
                }
           
        }
        protected string ConnectionString
        {
            get { return connectionString; }
        }
        /// <summary>
        /// Builds a stored-procedure command with an extra Int return-value parameter named
        /// "ReturnValue", which RunProcedure reads back after execution.
        /// </summary>
        private SqlCommand BuildIntCommand(string storedProcName, IDataParameter[] parameters)
        {
            try
            {
                SqlCommand command = BuildQueryCommand(storedProcName, parameters);
                command.Parameters.Add(new SqlParameter("ReturnValue",     SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, null));
                return command;
            }
            catch (Exception xx)
            {
                Log.Error(xx, "1/storedProcName:" + storedProcName);
                throw;
            }
           
        }
        /// <summary>
        /// The parameters are added to the new command as they are. Every element must be a
        /// SqlParameter, or the foreach cast throws InvalidCastException, and a null array throws
        /// as well.
        /// </summary>
        private SqlCommand BuildQueryCommand(string storedProcName, IDataParameter[] parameters)
        {
            try
            {
                SqlCommand command = new SqlCommand(storedProcName, Connection);
                command.CommandType = CommandType.StoredProcedure;
                foreach (SqlParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                return command;
            }
            catch (Exception x)
            {
                Log.Error(x, "storedProcName:" + storedProcName);
                throw;
            }
            
        }
        /// <summary>
        /// Executes a non-query procedure. rowsAffected receives the ExecuteNonQuery count, which
        /// is -1 when the procedure sets NOCOUNT ON. The procedure's RETURN value is the result.
        /// </summary>
        public int RunProcedure(string storedProcName, IDataParameter[] parameters, out int rowsAffected)
        {
            try
            {
                // Opens the connection only when it is Closed. Any other state, such as Broken, is
                // passed through unchanged and fails at execute time.
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();
                SqlCommand command = BuildIntCommand(storedProcName, parameters);
                rowsAffected = command.ExecuteNonQuery();
                // The return value is filled only after execution. The cast assumes the procedure
                // always returns an int.
                return (int)command.Parameters["ReturnValue"].Value;
            }
            catch (Exception xx)
            {
                Log.Error(xx, "storedProcName:" + storedProcName);
                throw;
            }
            
        }
        /// <summary>
        /// Returns an open reader on this instance's connection, and the caller must dispose it. While
        /// it is open, other commands on this connection fail unless MARS is enabled, and the
        /// connection stays open after the reader closes.
        /// </summary>
        public SqlDataReader RunProcedure(string storedProcName, IDataParameter[] parameters)
        {
            try
            {
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();
                SqlDataReader returnReader;
                SqlCommand command = BuildQueryCommand(storedProcName, parameters);
                command.CommandType = CommandType.StoredProcedure;
                returnReader = command.ExecuteReader();
                return returnReader;
            }
            catch (Exception xx)
            {
                Log.Error(xx, "storedProcName:" + storedProcName);
                throw;
            }
           
        }
        /// <summary>
        /// Fills a new typed DataSet under tableName. Errors are logged and swallowed, so on
        /// failure the caller gets an empty or partly filled dataset instead of an exception.
        /// </summary>
        public T RunProcedure<T>(string storedProcName, IDataParameter[] parameters, string tableName) where T : DataSet, new()
        {
            T dataSet = new T();
            try
            {
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                dataAdapter.SelectCommand = this.BuildQueryCommand(storedProcName, parameters);
                dataAdapter.Fill(dataSet, tableName);
            }
            catch (Exception ex)
            {
                var logger = PacketParser.Entities.WebErrorLog.ErrorLogInstance;
                logger.StartLog(ex, "storedProcName:" + storedProcName);
            }
            return dataSet;
        }
       
        /// <summary>
        /// Fills the caller's dataset. It uses the return-value command, though that value is never
        /// read here. Like the generic overload, it logs and swallows errors.
        /// </summary>
        public void RunProcedure(string storedProcName, IDataParameter[] parameters, DataSet dataSet, string tableName)
        {
            try
            {
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                dataAdapter.SelectCommand = this.BuildIntCommand(storedProcName, parameters);
                dataAdapter.Fill(dataSet, tableName);
            }
            catch (Exception ex)
            {
                var logger = PacketParser.Entities.WebErrorLog.ErrorLogInstance;
                logger.StartLog(ex, "storedProcName:" + storedProcName);
            }
        }
        /// <summary>
        /// Runs raw SQL text exactly as given, with no parameters. Errors are logged with the query
        /// and table name and then swallowed, which leaves an empty or partial dataset.
        /// </summary>
        public T RunQuery<T>(string Query, string tableName) where T : DataSet, new()
        {
            T dataSet = new T();
            try
            {
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();
                // Disposing the adapter does not dispose the command or close this instance's
                // connection. Fill leaves an already-open connection open.
                using (SqlDataAdapter da = new SqlDataAdapter())
                {

                    SqlCommand cmd = new SqlCommand(Query, Connection);
                    cmd.CommandType = CommandType.Text;
                    da.SelectCommand = cmd;
                    da.Fill(dataSet, tableName);
                }
            }
            catch (Exception ex)
            {
                var logger = PacketParser.Entities.WebErrorLog.ErrorLogInstance;
                logger.StartLog(ex,"Query:" + Query + "\r\ntableName:" + tableName);
            }
            return dataSet;
        }
    }

}
