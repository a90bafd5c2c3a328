/*
 * Builds Stimulsoft reports for the attendance application and sends them to a printer, a preview
 * window or the report designer. ReportGenerator loads a StiReport template through ClsGeneral for
 * a paper size and report type, copies the caller's DataView into its own DataSet, and hands the
 * template, data and extra values to ClsPrint. ClsPrint points the report at this context's SQL
 * database, adds date, time and document variables, and registers the data sources. It then
 * prints, previews or opens the designer, and the static Print.ShowDesign flag sends print and
 * preview to the designer instead. ReportPath and STIPrint are static helpers for the startup
 * folder and for loading one settings table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendancePrint.SetSTI;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using TimeAttendanceDAL.Settings;
using TimeAttendancePrint.UI;

namespace TimeAttendancePrint
{
    public class Print
    {
        /// <summary>
        /// When true, ClsPrint.Print2PrinterAsync and ClsPrint.PrintPreview open the designer on
        /// the prepared report instead of printing or previewing. Because it is static, it applies
        /// to every report in the process.
        /// </summary>
        public static bool ShowDesign { get; set; } = false;

        /// <summary>
        /// Paper size passed to ClsGeneral.GetSti when the template is chosen; FrmPrint maps its A4
        /// and A5 radio buttons onto these values.
        /// </summary>
        public enum EnPrinterType : short
        {
            AllA4Printers = 0,
            AllA5Printers = 1
        }

        public enum EnfrmPrint : short
        {
            NotShow = 0,
            DisplayForAll = 1,
            DisplayForMotefareghe = 2
        }
    }
    /// <summary>
    /// Holds one report and its data for output. The template is built in the constructor, so
    /// changing the paper or report type needs a new instance.
    /// </summary>
    public class ReportGenerator : IHasContext
    {
        public string ContextGuid { get; set; }
        private DataSet _ds = new DataSet();
        private DataView _dv = new DataView();
        private EnumPrintShow _reportType;
        private StiReport _sti;
        private List<object> _list;
        private List<object> _list2;
        private int _sanadId;
        private string _extraVar;
        private ClsGeneral _clsGeneral;
        /// <summary>
        /// Order matters: the fields that SeTsti reads are set first, then the template is loaded,
        /// then the view is copied into _ds. list2 stays null when omitted, and a null or empty dv
        /// leaves _ds with no tables.
        /// </summary>
        public ReportGenerator(string contextGuid, EnumPrintShow reportType, Print.EnPrinterType paper, List<object> list
            , DataView dv, int sanadId, string extraVar, List<object> list2 = null)
        {
            ContextGuid = contextGuid;
            _reportType = reportType;
            _dv = dv;
            _list = list;
            if (list2 != null)
                _list2 = list2;
            _sanadId = sanadId;
            _extraVar = extraVar;
            _clsGeneral = new ClsGeneral();
            SeTsti(paper);
            AddView(_dv);
        }

        /// <summary>
        /// Wraps a table in a view so it goes through the same copy-and-skip-if-empty path as
        /// AddView; it returns true even when nothing was added.
        /// </summary>
        private bool AddTable(DataTable tbl)
        {
            DataView v = new DataView();
            v.Table = tbl;
            AddView(v);
            return true;
        }

        /// <summary>
        /// Adds a copy of the view's visible rows (ToTable) to _ds, so later changes to the
        /// caller's view don't reach the report. Returns a boxed true only when a table was added;
        /// a null view or one with zero rows returns false.
        /// </summary>
        private object AddView(DataView v)
        {
            if (v != null)
                if (v.Count > 0)
                {
                    _ds.Tables.Add(v.ToTable());
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Replaces the whole DataSet, which drops any tables added by AddView.
        /// </summary>
        private bool AddDs(DataSet ds)
        {
            _ds = ds;
            return true;
        }

        /// <summary>
        /// A new ClsPrint is built for each call from the same context. Exceptions that escape it
        /// are logged through Serilog and rethrown to the caller.
        /// </summary>
        public async Task Print2PrinterAsync(CancellationToken token = default)
        {
            try
            {
                ClsPrint clsPrint =
                    new(ContextGuid);
                await clsPrint.Print2PrinterAsync(_sti, _ds, _list, _sanadId, _extraVar, _list2, token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Follows the same path as Print2PrinterAsync and also calls ClsPrint.Print2PrinterAsync.
        /// </summary>
        public async Task PrintAsync(CancellationToken token = default)
        {
            try
            {
                ClsPrint clsPrint =
                    new(ContextGuid);
                await clsPrint.Print2PrinterAsync(_sti, _ds, _list, _sanadId, _extraVar, _list2, token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Passes the stored report and data to ClsPrint.PrintPreview, which registers them and
        /// shows FrmPrintPreview.
        /// </summary>
        public void PrintPreview()
        {
            ClsPrint clsPrint =
                new(ContextGuid);
            clsPrint.PrintPreview(_sti, _ds, _list, _sanadId, _extraVar, _list2);
        }

        /// <summary>
        /// Passes the stored report and data to ClsPrint.Design, which registers them and opens the
        /// Stimulsoft designer.
        /// </summary>
        public void Design()
        {
            ClsPrint clsPrint =
                new(ContextGuid);
            clsPrint.Design(_sti, _ds, _list, _sanadId, _extraVar, _list2);
        }

        /// <summary>
        /// Starts from an empty StiReport and keeps whatever ClsGeneral.GetSti returns, so the
        /// template depends on both the paper and the _reportType set in the constructor.
        /// </summary>
        private void SeTsti(Print.EnPrinterType paPer)
        {
            _sti = new StiReport();
            _sti = _clsGeneral.GetSti(_sti, paPer, _reportType);
        }
    }

    /// <summary>
    /// Resolves report files to the application's startup folder.
    /// </summary>
    public class ReportPath
    {
        public static string ReportPath_Renamed => System.Windows.Forms.Application.StartupPath;

        /// <summary>
        /// Makes sure the startup folder exists and returns its path.
        /// </summary>
        public static string Create()
        {
            CreatePath(ReportPath_Renamed);
            return ReportPath_Renamed;
        }

        /// <summary>
        /// Creates the directory only when it is missing and returns the argument unchanged in
        /// either case.
        /// </summary>
        public static string CreatePath(string Path)
        {
            if (!System.IO.Directory.Exists(Path))
                System.IO.Directory.CreateDirectory(Path);
            return Path;
        }
    }

    public class STIPrint
    {
        private static string _sqlQuery;

        /// <summary>
        /// Every assigned value passes through Text.FixString before it is stored, so the getter
        /// returns the processed text.
        /// </summary>
        public static string SqlQuery
        {
            get => _sqlQuery;
            set => _sqlQuery = Text.FixString(value);
        }

        /// <summary>
        /// Runs the stored procedure, fills its result into a new table named after the procedure
        /// in the passed DataSet, and returns that same DataSet. If DS already holds a table with
        /// that name, DataTableCollection.Add throws DuplicateNameException, which is logged and
        /// rethrown like any other error.
        /// </summary>
        public static async Task<DataSet> SetSettingsAsync(string contextGuid, DataSet DS, CancellationToken token)
        {
            try
            {
                var cn = new System.Data.SqlClient.SqlConnection(Extensions.GetSqlConnectionString(contextGuid));
                var cmd = new System.Data.SqlClient.SqlCommand("sp_SettingAttendance_SelectInfSaleKari", cn);
                var da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                DS.Tables.Add($"sp_SettingAttendance_SelectInfSaleKari");
                da.Fill(DS.Tables[$"sp_SettingAttendance_SelectInfSaleKari"]);
                cn.Close();
                return DS;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }

    /// <summary>
    /// Prepares a StiReport for output. Every method repeats the same setup and differs only in the
    /// final step: printer, preview window or designer.
    /// </summary>
    public class ClsPrint : IHasContext
    {
        public string ContextGuid
        {
            get;
            set;
        }

        public ClsPrint(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Any failure, including loading settings, is logged through WebErrorLog and not rethrown,
        /// so awaiting callers complete normally.
        /// </summary>
        public async Task Print2PrinterAsync(StiReport st, DataSet ds, List<object> list, int sanadId, string extraVar, List<object> list2 = null, CancellationToken token = default)
        {
            try
            {
                // Replaces any connection stored in the template with one named Database, built
                // from this context's connection string.
                st.Dictionary.Databases.Clear();
                var sqlDatabase = new StiSqlDatabase("Database", Extensions.GetSqlConnectionString(ContextGuid));
                st.Dictionary.Databases.Add(sqlDatabase);
                // Report variables hold the current date, its calendar conversion, the document
                // id, the caller's extra text and the clock time. Time is given as minutes since
                // midnight, so 14:05 gives 14*60+5 = 845, which is passed to Time.IntToTime.
                st.Dictionary.Variables.Add("DateM", DateTime.Now);
                st.Dictionary.Variables.Add("DateCalture", Calendar.MiladiToCalture(DateTime.Now));
                st.Dictionary.Variables.Add("SanadID", sanadId);
                st.Dictionary.Variables.Add("ExtraVar", extraVar);
                st.Dictionary.Variables.Add("Time", Time.IntToTime(DateTime.Now.Hour * 60 + DateTime.Now.Minute));
                // The main list is registered under a Persian name, the DataSet under its own
                // DataSetName and list2 as DataList; the template binds to these names.
                st.RegData((string)"لیست داده ها", list);
                if (ds != null) { st.RegData(ds.DataSetName, ds); }
                st.RegData("DataList", list2);
                // Loads the SaleKari value from this context's attendance settings and registers
                // it as a further data source.
                st.RegData((string)("منبع داده ها"), (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token)).SaleKari);
                if (Print.ShowDesign)
                {
                    st.Design();
                    return;
                }
                // false suppresses the print dialog and 1 is the number of copies.
                st.Print(false, 1);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Unlike Print2PrinterAsync, this registers DataList only when list2 is not null. The
        /// preview form is shown modally and disposed after it closes.
        /// </summary>
        public async Task PrintPreview(StiReport st, DataSet ds, List<object> list, int sanadId, string extraVar, List<object> list2 = null, CancellationToken token = default)
        {
            try
            {
                st.Dictionary.Databases.Clear();
                var sqlDatabase = new StiSqlDatabase("Database", Extensions.GetSqlConnectionString(ContextGuid));
                st.Dictionary.Databases.Add(sqlDatabase);
                st.Dictionary.Variables.Add("DateM", DateTime.Now);
                st.Dictionary.Variables.Add("DateCalture", Calendar.MiladiToCalture(DateTime.Now));
                st.Dictionary.Variables.Add("SanadID", sanadId);
                st.Dictionary.Variables.Add("ExtraVar", extraVar);
                st.Dictionary.Variables.Add("Time", Time.IntToTime(DateTime.Now.Hour * 60 + DateTime.Now.Minute));
                st.RegData((string)"لیست داده ها", list);
                if (ds != null) { st.RegData(ds.DataSetName, ds); }
                if (list2 != null) { st.RegData("DataList", list2); }

                st.RegData((string)("منبع داده ها"), (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token)).SaleKari);
                if (Print.ShowDesign)
                {
                    st.Design();
                    return;
                }
                FrmPrintPreview frmPrintPreview =
                    new FrmPrintPreview(st, ContextGuid);
                frmPrintPreview.ShowDialog();
                frmPrintPreview.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Always ends in the designer, whatever the value of ShowDesign. The inner catch swallows
        /// errors raised by the designer itself, while setup failures are logged.
        /// </summary>
        public async Task Design(StiReport st, DataSet ds, List<object> list, int sanadId, string extraVar, List<object> list2 = null, CancellationToken token = default)
        {
            try
            {
                st.Dictionary.Databases.Clear();
                var sqlDatabase = new StiSqlDatabase("Database", Extensions.GetSqlConnectionString(ContextGuid));
                st.Dictionary.Databases.Add(sqlDatabase);
                st.Dictionary.Variables.Add("DateM", DateTime.Now);
                st.Dictionary.Variables.Add("DateCalture", Calendar.MiladiToCalture(DateTime.Now));
                st.Dictionary.Variables.Add("SanadID", sanadId);
                st.Dictionary.Variables.Add("ExtraVar", extraVar);
                st.Dictionary.Variables.Add("Time", Time.IntToTime(DateTime.Now.Hour * 60 + DateTime.Now.Minute));
                st.RegData((string)"لیست داده ها", list);
                if (ds != null) { st.RegData(ds.DataSetName, ds); }
                st.RegData("DataList", list2);
                st.RegData((string)("منبع داده ها"), (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token)).SaleKari);
                try { st.Design(); } catch { }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
    }
}
