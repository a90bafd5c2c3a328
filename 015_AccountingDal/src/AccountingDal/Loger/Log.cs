/*
 * Log holds one audit entry: the record it concerns and that record's type, a title and
 * description, a timestamp, a user id, the action and part, and optional before and after
 * snapshots as strings. Each constructor fills the properties inside a JaegerMonitor scope; an
 * exception is logged and swallowed, so the object is still returned. Save(tr) writes the entry
 * through the sp_Log_Insert procedure on the caller's transaction. Save() opens its own
 * connection, chosen by ContextGuid, and runs Save(tr) inside a new transaction, so ContextGuid
 * must be set before it is called.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccountingDal.Loger
{
    public class Log :IHasContext
    {
        public int ID { get; set; }
        public int SanadID { get; set; }
        public PacketParser.Entities.Document SanadType { get; set; }
        private string _Title = "";
        /// <summary>
        /// A null value becomes "", a non-null value passes through FixString, and a null result
        /// from that also becomes "". Together with the "" initializer, this keeps Title from ever
        /// being null; Description below follows the same rule.
        /// </summary>
        public string Title { get { return _Title; } set { _Title = (value == null ? null : PacketParser.Text.FixString(value)) ?? ""; } }
        private string _Description = "";
        public string Description { get { return _Description; } set { _Description = (value == null ? null : PacketParser.Text.FixString(value)) ?? ""; } }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateSH is computed from DateM on every read and has no setter, so it always follows the
        /// current DateM.
        /// </summary>
        public string DateSH
        {
            get
            {
                return PacketParser.Calendar.MiladiToShamsi(DateM);
            }

        }
        public short UID { get; set; }
        /// <summary>
        /// Ser_OLD and Ser_New start as "" but have no null guard, so a constructor or caller
        /// passing null leaves them null.
        /// </summary>
        public string Ser_OLD { get; set; } = "";
        public string Ser_New { get; set; } = "";
        public ENAction Action { get; set; }

        public string ActionName
        {
            get
            {
                
                // Each listed ENAction value maps to its own fixed label. Any other value, such as
                // an integer cast to ENAction, falls to the default label instead of throwing.
                switch (Action)
                {
                    case ENAction.Undefined:
                        return "نامشخص";
                    case ENAction.Add:
                        return "اضافه";
                    case ENAction.Edit:
                        return "ویرایش";
                    case ENAction.Delete:
                        return "حذف";
                    case ENAction.Report:
                        return "گزارش";
                    case ENAction.Login:
                        return "ورود";
                    case ENAction.Logout:
                        return "خروج";
                    default:
                        return "خارج از محدوده";
                }
            }
        }
        public PacketParser.Entities.Document Part { get; set; }
        /// <summary>
        /// PartName is derived from SanadType, not from Part, so the two can describe different
        /// documents.
        /// </summary>
        public string PartName { get { return PacketParser.Utilities.GetDisplay(SanadType); } }
        public Log(string contextGuid)
        {
            // The monitor is disposed on leaving the using block, on both the success return and
            // the return after a caught exception.
            using (var janus = new JaegerMonitor())
            {
                try
                {
                    ContextGuid = contextGuid;
                    return;
                }
                catch (Exception xx)
                {
                    // The exception is logged and not rethrown, so the caller receives an object
                    // that may be only partly filled.
                    WebErrorLog.ErrorLogInstance.StartLog(xx, "");
                }

                return;
            }

        }
        /// <summary>
        /// Ser_OLD and Ser_New keep their "" defaults with this overload.
        /// </summary>
        public Log(string contextGuid, int sanadId, PacketParser.Entities.Document sanadType, string title, string description, DateTime dateM, short uid, ENAction action, PacketParser.Entities.Document part)
        {
            using (var janus = new JaegerMonitor())
            {
                try
                {
                    ContextGuid = contextGuid;
                    SanadID = sanadId;
                    SanadType = sanadType;
                    Title = title;
                    Description = description;
                    DateM = dateM;
                    UID = uid;
                    Action = action;
                    Part = part;
                    return;
                }
                catch (Exception xx)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(xx, "");
                }

                return;
            }

        }
        /// <summary>
        /// The snapshots are taken as strings that have already been prepared and are stored
        /// without change.
        /// </summary>
        public Log(string contextGuid, int sanadId, PacketParser.Entities.Document sanadType, string title, string description, DateTime dateM, short uid, ENAction action,PacketParser.Entities.Document part, string serOld, string serNew)
        {
            using (var janus = new JaegerMonitor())
            {
                try
                {
                    ContextGuid = contextGuid;
                    SanadID = sanadId;
                    SanadType = sanadType;
                    Title = title;
                    Description = description;
                    DateM = dateM;
                    UID = uid;
                    Action = action;
                    Part = part;
                    Ser_New = serNew;
                    Ser_OLD = serOld;
                    return;
                }
                catch (Exception xx)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(xx, "");
                }

                return;
            }

        }
        /// <summary>
        /// This overload takes old and New before action and part, unlike the overload above, which
        /// takes prepared strings after them.
        /// </summary>
        public Log(string contextGuid, int sanadId, PacketParser.Entities.Document sanadType, string title, string description, DateTime dateM, short uid,  object old, object New, ENAction action,PacketParser.Entities.Document part)
        {
            using (var janus = new JaegerMonitor())
            {
                try
                {
                    ContextGuid = contextGuid;
                    SanadID = sanadId;
                    SanadType = sanadType;
                    Title = title;
                    Description = description;
                    DateM = dateM;
                    UID = uid;
                    // These two lines store the old and New arguments as JSON.
                    Ser_OLD = PacketParser.Json.ToStringJson(old);
                    Ser_New = PacketParser.Json.ToStringJson(New);
                    Action = action;
                    Part = part;
                    return;
                }
                catch (Exception xx)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(xx, "");
                }

                return;
            }

        }
        public Log(string contextGuid, int id)
        {
            using (var janus = new JaegerMonitor())
            {
                try
                {
                    ContextGuid = contextGuid;
                    LoadData(id);
                    return;
                }
                catch (Exception xx)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(xx, "");
                }

                return;
            }

        }
        private void LoadData(int id)
        {

        }
        /// <summary>
        /// The caller owns the connection and transaction: tr must be on an open connection, and
        /// commit or rollback is left to the caller. Any exception, including a null tr or a
        /// procedure error, is swallowed and reported only as false, with nothing logged.
        /// </summary>
        public bool Save(SqlTransaction tr)
        {
            using (var janus = new JaegerMonitor())
            {
                try
                {

                    SqlCommand cmd = new SqlCommand("sp_Log_Insert", tr.Connection, tr);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("SanadID", SanadID);
                    cmd.Parameters.AddWithValue("SanadType", SanadType);
                    cmd.Parameters.AddWithValue("Title", Title);
                    cmd.Parameters.AddWithValue("Description", Description);
                    // The current time is sent here instead of the DateM property, while DateSH on
                    // the next line is still computed from DateM.
                    cmd.Parameters.AddWithValue("DateM", DateTime.Now);
                    cmd.Parameters.AddWithValue("DateSH", DateSH);
                    cmd.Parameters.AddWithValue("UID", UID);
                    cmd.Parameters.AddWithValue("Ser_OLD", Ser_OLD);
                    cmd.Parameters.AddWithValue("Ser_New", Ser_New);
                    // Enum values such as SanadType, Action and Part are passed to AddWithValue as
                    // they are, so the provider infers their SQL type.
                    cmd.Parameters.AddWithValue("Action", Action);
                    cmd.Parameters.AddWithValue("ActionName", ActionName);
                    cmd.Parameters.AddWithValue("PartName", PartName);
                    cmd.Parameters.AddWithValue("Part", Part);
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

        }
        /// <summary>
        /// Opens its own connection and transaction for one entry. The result of Save(tr) is
        /// ignored, so a failed insert still commits and returns true.
        /// </summary>
        public bool Save()
        {
            using (var janus = new JaegerMonitor())
            {
                try
                {

                    using SqlConnection cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(ContextGuid));
                    // The connection string is looked up from ContextGuid on each call. A failure
                    // in that lookup, in Open or in Commit makes the method return false.
                    cn.Open();
                    SqlTransaction tr = cn.BeginTransaction();
                    // If an exception skips Commit, the using declaration still disposes the
                    // connection with the transaction left uncommitted.
                    Save(tr);
                    tr.Commit();
                    cn.Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

        }
        /// <summary>
        /// ContextGuid selects the database that Save() connects to; a constructor sets it first.
        /// </summary>
        public string ContextGuid { get; set; }
    }

}
