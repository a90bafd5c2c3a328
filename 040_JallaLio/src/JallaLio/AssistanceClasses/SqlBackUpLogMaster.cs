/*
 * Records and reads the history of backup runs as master rows, each linked to detail rows written
 * through SqlBackUpLogSlaves. InitAsync runs the setup scripts and then stores the source, backup
 * type, user and master Guid in static fields. The static SaveAsync reads those fields to build
 * one master row and one detail row per call, so it depends on InitAsync having completed first.
 * GetAllAsync and GetLastAsync read rows back through LoadDataAsync, which fills the properties
 * and resolves user names through the interface set by Init or InitAsync. Exceptions are logged
 * and a result is returned instead of throwing.
 */
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.DalInterfaces;
using PacketParser.Attendance;

namespace JallaLio.AssistanceClasses
{
    public class SqlBackUpLogMaster
    {
        #region Fields

        /// <summary>
        /// Static context shared by every caller in the process. InitAsync sets these fields
        /// together and the static SaveAsync reads them. Until InitAsync completes they hold their
        /// default values.
        /// </summary>
        private static PacketParser.Entities.ENSource _source;
        private static PacketParser.Entities.EnBackUpType _type;
        private static Guid? _userAccGuid;
        private static IBackUpLog_GetUserName _userNameInterface;
        /// <summary>
        /// The master row Guid reused by every static SaveAsync call, so all detail rows saved
        /// after one InitAsync point to the same master.
        /// </summary>
        private static Guid _guid;
        
        #endregion

        #region Properties

        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed from DateM on every read and not stored; Time uses the current culture's short
        /// time format, and DateSh is converted by Calendar.MiladiToShamsi.
        /// </summary>
        public string Time { get { return this.DateM.ToShortTimeString(); } }
        public string DateSh
        {
            get { return PacketParser.Calendar.MiladiToShamsi(this.DateM); }
        }
        public Guid UserAccGuid { get; set; }
        public string UserName { get; set; } = "";
        public EnBackUpStatus Status { get; set; }
        public string StatusName
        {
            // Display text of the enum value from Utilities.GetDisplay; GetAllAsync searches this
            // text, not the numeric status.
            get { return PacketParser.Utilities.GetDisplay<EnBackUpStatus>(this.Status); }
        }
        public string Path { get; set; }
        public ENSource Source { get; set; }
        public string SourceName
        {
            get { return PacketParser.Utilities.GetDisplay<ENSource>(this.Source); }
        }
        public EnBackUpType Type { get; set; }
        public string TypeName
        {
            get { return PacketParser.Utilities.GetDisplay<EnBackUpType>(this.Type); }
        }
        public string Description { get; set; }


        #endregion

        public SqlBackUpLogMaster()
        {

        }

        #region Methods

        /// <summary>
        /// Builds one item from the reader's current row. A DBNull column is skipped, so its
        /// property keeps its default: UserName stays "" and Guid stays Guid.Empty. A failure such
        /// as a missing column or a cast mismatch is logged, and the partly filled item is still
        /// returned, so callers never get null from here.
        /// </summary>
        private static async Task<SqlBackUpLogMaster> LoadDataAsync(string contextGuid, SqlDataReader dr, string connectionString)
        {
            SqlBackUpLogMaster item = new SqlBackUpLogMaster();
            try
            {
                if (dr["Guid"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["Guid"];
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["DateM"];
                }
                if (dr["UserAccGuid"] != DBNull.Value)
                {
                    item.UserAccGuid = (Guid)dr["UserAccGuid"];
                    // An empty user Guid means no user, so the name stays blank and no lookup is
                    // made. If no interface was registered through Init or InitAsync, the name
                    // also stays blank.
                    if (item.UserAccGuid == Guid.Empty)
                    {
                        item.UserName = "";
                    }
                    else if (_userNameInterface != null)
                    {
                        // One awaited lookup per row, so GetAllAsync makes as many name lookups as
                        // there are rows with a user.
                        item.UserName = await _userNameInterface.GetUserNameAsync(contextGuid, item.UserAccGuid, connectionString);
                    }
                }
                if (dr["Status"] != DBNull.Value)
                {
                    item.Status = (EnBackUpStatus)dr["Status"];
                }
                if (dr["Path"] != DBNull.Value)
                {
                    item.Path = dr["Path"].ToString();
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                if (dr["Source"] != DBNull.Value)
                {
                    item.Source = (ENSource)dr["Source"];
                }
                if (dr["Type"] != DBNull.Value)
                {
                    item.Type = (EnBackUpType)dr["Type"];
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return item;
        }
    
        /// <summary>
        /// Registers only the name lookup, for callers that read logs without calling InitAsync;
        /// the save context is left untouched.
        /// </summary>
        public static void Init(IBackUpLog_GetUserName userNameInterface)
        {
            _userNameInterface = userNameInterface;
        }

        public static async Task InitAsync(ISettingRepo repo, string connectionString, Guid masterGuid, ENSource source, EnBackUpType type, Guid? userAccGuid, IBackUpLog_GetUserName userNameInterface)
        {
            try
            {
                // The scripts run before any field is assigned. If they throw, the catch skips
                // every assignment and the static fields keep their earlier values.
                await RunScript.Instance.RunSqlScriptsAsync(repo, connectionString, source);
                SqlBackUpLogMaster._source = source;
                SqlBackUpLogMaster._type = type;
                SqlBackUpLogMaster._userAccGuid = userAccGuid;
                SqlBackUpLogMaster._userNameInterface = userNameInterface;
                SqlBackUpLogMaster._guid = masterGuid;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes one master row from the static context and one detail row linked to it, each
        /// stamped with DateTime.Now. The instance saves catch their own errors and return them, so
        /// both results are merged into res and a failed master save does not stop the detail save.
        /// An exception thrown directly here, such as from the script run, skips both saves.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(ISettingRepo repo, EnBackUpStatus status, string statusDesc, string desc, string path, string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                await RunScript.Instance.RunSqlScriptsAsync(repo, connectionString, SqlBackUpLogMaster._source);

                SqlBackUpLogMaster log = new SqlBackUpLogMaster()
                {
                    Guid = _guid,
                    Type = SqlBackUpLogMaster._type,
                    DateM = DateTime.Now,
                    UserAccGuid = SqlBackUpLogMaster._userAccGuid ?? Guid.Empty,
                    Description = desc,
                    Status = status,
                    Path = path,
                    Source = SqlBackUpLogMaster._source,
                };
                res.AddReturnedValue(await log.SaveAsync(connectionString));

                SqlBackUpLogSlaves slave = new SqlBackUpLogSlaves();
                slave.Guid = Guid.NewGuid();
                slave.Status = status;
                // Links the detail row to the master through the same Guid that was just written.
                slave.MasterGuid = log.Guid;
                slave.Description = desc;
                slave.StatusDescription = statusDesc;
                slave.DateM = DateTime.Now;
                res.AddReturnedValue(await slave.SaveAsync(connectionString));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Writes this instance through the stored procedure, sending Status and Type as short and
        /// a null Path or Description as an empty string. The 60000 ms token limits only the
        /// opening of the connection, to 60 seconds, and not the command itself.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    string sql = "sp_SqlBackUp_Log_Save";
                    SqlCommand cmd = new SqlCommand(sql, cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@guid", this.Guid);
                    cmd.Parameters.AddWithValue("@dateM", this.DateM);
                    cmd.Parameters.AddWithValue("@userGuid", this.UserAccGuid);
                    cmd.Parameters.AddWithValue("@status", (short)this.Status);
                    cmd.Parameters.AddWithValue("@path", this.Path ?? "");
                    cmd.Parameters.AddWithValue("@desc", this.Description ?? "");
                    cmd.Parameters.AddWithValue("@source", this.Source);
                    cmd.Parameters.AddWithValue("@type", (short)this.Type);
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Reads every log row, then narrows the list in memory. The search text is split on spaces
        /// and punctuation, and each piece must appear, ignoring case, in UserName, StatusName,
        /// Description or Path. For example, "admin,fail" becomes "admin" and "fail", and a row is
        /// kept only when both are found, each in any of those fields. On an exception the list is
        /// returned as it stood at that point.
        /// </summary>
        public static async Task<List<SqlBackUpLogMaster>> GetAllAsync(string contextGuid, string connectionString, string search)
        {
            List<SqlBackUpLogMaster> ret = new List<SqlBackUpLogMaster>();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    SqlCommand cmd = new SqlCommand(@"[sp_SqlBackUp_Log_SelectAll]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            ret.Add(await LoadDataAsync(contextGuid, dr, connectionString));
                        }
                        dr.Close();
                        cn.Close();
                        // Each pass filters the result of the previous pass, so pieces combine
                        // with AND, while the fields checked for one piece combine with OR.
                        foreach (var item in PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                        {
                            ret = ret.Where(q => { return q.UserName.ToLower().Contains(item.ToLower()) || q.StatusName.ToLower().Contains(item.ToLower()) || q.Description.ToLower().Contains(item.ToLower()) || q.Path.ToLower().Contains(item.ToLower()); }).ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Returns the row given by the stored procedure. When there is no row or reading fails, it
        /// returns a new empty instance, so callers check for Guid.Empty rather than null.
        /// </summary>
        public static async Task<SqlBackUpLogMaster> GetLastAsync(string contextGuid, string connectionString)
        {
            SqlBackUpLogMaster ret = new SqlBackUpLogMaster();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using (SqlCommand cmd = new SqlCommand(@"[sp_BackUpLog_Master_GetLast]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                            {
                                ret = await LoadDataAsync(contextGuid, dr, connectionString);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }

       
        #endregion

    }
}
