/*
 * Builds one audit record of a user action on a document and writes it through the sp_Log_Insert
 * stored procedure. The constructors only fill properties, each inside a JaegerMonitor span and a
 * catch that logs to Serilog. A failing constructor therefore still returns an object holding
 * whatever was assigned before the failure. Save(SqlTransaction) writes within the caller's
 * transaction, while Save() opens a connection from ContextGuid, runs that overload in its own
 * transaction and commits it. Both Save methods log and return false on an exception instead of
 * throwing.
 */
using PacketParser.Entities.Interfaces;
using PacketParser;
using System;
using System.Data.SqlClient;
using Serilog;
using PacketParser.Entities;
using PacketParser.Performance;

namespace AccountingDal.Loger
{
    /// <summary>
    /// IHasContext is met through the ContextGuid property declared at the end of the class.
    /// </summary>
    public class AccountingLogger: IHasContext
    {
        private string _Title = "";
        private string _Description = "";
        /// <summary>
        /// These default to empty, so Save sends an empty string rather than null when no
        /// serialized values were given.
        /// </summary>
        public string Ser_OLD { get; set; } = "";
        public string Ser_New { get; set; } = "";
        /// <summary>
        /// Sets only the context; the record's other properties keep their defaults until they are
        /// assigned.
        /// </summary>
        public AccountingLogger(string contextGuid)
        {
            using var jg = new JaegerMonitor(".ctor");
            try
            {
                ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Fills the record without serialized values, so Ser_OLD and Ser_New stay empty.
        /// </summary>
        public AccountingLogger(string contextGuid, int sanadId, Document sanadType, string title, string description, DateTime dateM, short uid, ENAction action, Document part)
        {
            using var jg = new JaegerMonitor(".ctor");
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
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public AccountingLogger(string contextGuid, int sanadId, Document sanadType, string title, string description, DateTime dateM, short uid, ENAction action, Document part, string serOld, string serNew)
        {
            using var jg = new JaegerMonitor(".ctor");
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
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The old and New arguments are serialized into Ser_OLD and Ser_New.
        /// </summary>
        public AccountingLogger(string contextGuid, int sanadId, Document sanadType, string title, string description, DateTime dateM, short uid, object old, object New, ENAction action, Document part)
        {
            using var jg = new JaegerMonitor(".ctor");
            try
            {
                ContextGuid = contextGuid;
                SanadID = sanadId;
                SanadType = sanadType;
                Title = title;
                Description = description;
                DateM = dateM;
                UID = uid;
                // The catch skips every remaining assignment. If serializing old throws, Ser_OLD,
                // Ser_New, Action and Part keep their defaults; if New throws, Ser_New, Action and
                // Part do.
                Ser_OLD = old.ToStringJson();
                Ser_New = New.ToStringJson();
                Action = action;
                Part = part;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public AccountingLogger(string contextGuid, int id)
        {
            using var jg = new JaegerMonitor(".ctor");
            try
            {
                ContextGuid = contextGuid;
                LoadData(id);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public int ID { get; set; }
        public int SanadID { get; set; }
        public Document SanadType { get; set; }
        /// <summary>
        /// A null title is stored as empty. Anything else passes through Text.FixString, and a null
        /// result from that is also stored as empty, so Title is never null.
        /// </summary>
        public string Title { get { return _Title; } set { _Title = (value == null ? "" : PacketParser.Text.FixString(value) ?? ""); } }
        public string Description { get { return _Description; } set { _Description = (value == null ? "" : PacketParser.Text.FixString(value) ?? ""); } }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Recomputed from DateM on every read by Calendar.MiladiToShamsi.
        /// </summary>
        public string DateSH => Calendar.MiladiToShamsi(DateM);
        public short UID { get; set; }
        public ENAction Action { get; set; } 
        /// <summary>
        /// Maps each listed ENAction member to its Persian label, with a separate label for values
        /// outside those cases. Save stores this text beside Action.
        /// </summary>
        public string ActionName
        {
            get
            {
                switch (Action)
                {
                    case ENAction.None: return "نامشخص"; 
                    case ENAction.Add: return "اضافه";
                    case ENAction.Edit: return "ویرایش";
                    case ENAction.Delete: return "حذف";
                    case ENAction.Report: return "گزارش";
                    case ENAction.Login: return "ورود";
                    case ENAction.Logout: return "خروج";
                    default: return "خارج از محدوده";
                }
            }
        }
        public Document Part { get; set; }
        /// <summary>
        /// Display text for SanadType's Document value, read through Utilities.GetDisplay.
        /// </summary>
        public string PartName => PacketParser.Utilities.GetDisplay<Document>(SanadType);
        private void LoadData(int id)
        {
        }
        /// <summary>
        /// Requires a live transaction. The command runs on tr.Connection inside tr, so the insert
        /// commits or rolls back together with the caller's other work.
        /// </summary>
        public bool Save(SqlTransaction tr)
        {
            using var jg = new JaegerMonitor(nameof(Save));
            try 
            {
                var cmd = new SqlCommand("sp_Log_Insert", tr.Connection, tr);

                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("SanadID", SanadID);
                cmd.Parameters.AddWithValue("SanadType", SanadType);
                cmd.Parameters.AddWithValue("Title", Title);
                cmd.Parameters.AddWithValue("Description", Description);
                // The stored DateM is the time of saving, while DateSH below is derived from the
                // DateM property.
                cmd.Parameters.AddWithValue("DateM", DateTime.Now);
                cmd.Parameters.AddWithValue("DateSH", DateSH);
                cmd.Parameters.AddWithValue("UID", UID);
                cmd.Parameters.AddWithValue("Ser_OLD", Ser_OLD);
                cmd.Parameters.AddWithValue("Ser_New", Ser_New);
                cmd.Parameters.AddWithValue("Action", Action);
                cmd.Parameters.AddWithValue("ActionName", ActionName);
                cmd.Parameters.AddWithValue("PartName", PartName);
                cmd.Parameters.AddWithValue("Part", Part);

                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        public bool Save()
        {
            using var jg = new JaegerMonitor(nameof(Save));
            try
            {
                // Opens a fresh connection from ContextGuid, so ContextGuid must be set; every
                // constructor sets it first.
                using var cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(ContextGuid));
                cn.Open();
                var tr = cn.BeginTransaction();
                Save(tr);
                tr.Commit();
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        public string ContextGuid { get; set; }
    }
}
