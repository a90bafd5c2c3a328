using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Assistance.Formatters;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.EventArgs;
using PacketParser.EventArgs.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility.FarsiMessageBox;


namespace TimeAttendanceUI.Forms.Reports
{
    using Utilities = PacketParser.Utilities;
    public partial class FrmRptTaradodFullAll : BaseForm
    {
        private bool _enableEvents;
        private bool _isDisposed;
        #region Field

        private long _counter1;
        private long _counter2;
        private ColorDet _clsColor;
        private DateTime _date;
        private Font _font;
        private List<int> _personIDs;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _loadGridToken;
        private List<TaradodFullDetView> _listData;
        private List<TaradodFullDetView> _filteredItems;
        private SortableBindingList<TaradodFullDetView> _bindedData;
        private TaradodFull _clsTaradodFull;
        private TaradodFull _clsTaradodFullForDisplay;

#if OTHER_VERSION // repeats of the .Generated piece's fields (FrmRptTaradodFullAll.Generated.cs, built)
        private IContainer components;
        private PanelEx panelEx1;
        private LabelX LblEzafe;
        private LabelX LblHozor;
        private LabelX LblRows;
        private LabelX LblRow;
        private LabelX LblKasrsum;
        private LabelX LblhozorSum;
        private ButtonX BtnPrint;
        private PictureBox PicPerson;
        private LabelX labelX1;
        private LabelX Lblkasr;
        private LinkLabel Lbldate;
        private LabelX labelX2;
        private ContextMenuStrip CMS;
        private ToolStripMenuItem CMS_DeleteAttendance;
        private ToolStripMenuItem CMS_ChangeTypeTaradod;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem CMS_InsertMorakhasi;
        private ToolStripMenuItem CMS_Morakhasi_Daily;
        private ToolStripMenuItem CMS_GharadadList;
        private ToolStripMenuItem CMS_ShiftList;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem CMS_PersonInfo;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem EditManagementToolStripMenuItem;
        private ToolStripMenuItem CMEK;
        private ToolStripMenuItem CMKK;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem CMMission;
        private ToolStripMenuItem CMVacation;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem CMFriday;
        private ToolStripMenuItem CMSNobatkari1;
        private ToolStripMenuItem CMSNobatkari2;
        private ToolStripMenuItem CMSNobatkari3;
        private ToolStripMenuItem CMAbsent;
        private ToolStripMenuItem CMNight;
        private LabelX labelX6;
        private ButtonX btnNext;
        private ButtonX btnBack;
        private ButtonX btnFilter;
        private ToolStripMenuItem انتخابToolStripMenuItem;
        private ToolStripMenuItem CmsSelectAll;
        private ToolStripMenuItem CmsUnSelectAll;
        private ToolStripMenuItem CmsReverseSelected;
        private ToolStripMenuItem CmsGroupEdit;
        private LabelX LblCountStatus;
        private ToolStripMenuItem CmsRequestedVacation;
        private BindingSource taradodFullDetViewBindingSource;
        private ProgressBar progressBar1;
        internal LabelX lblSearch;
        internal TextBoxX TxtSearch;
        private LabelX labelX8;
        private LabelX LblNoContract;
        private LabelX labelX10;
        private LabelX LblTaradodNaghes;
        private LabelX labelX3;
        private LabelX LblAbsent;
        private LabelX labelX5;
        private LabelX LblTaradodKamel;
        private DataGridViewCheckBoxColumn DG_Check;
        private DataGridViewTextBoxColumn DG_Index;
        private DataGridViewTextBoxColumn DG_CodeTafsil;
        private DataGridViewTextBoxColumn DG_FullName;
        private DataGridViewTextBoxColumn DG_TaradodStatusName;
        private DataGridViewTextBoxColumn DG_ShiftTime;
        private DataGridViewTextBoxColumn DG_Hozor;
        private DataGridViewTextBoxColumn DG_EzafeKar;
        private DataGridViewTextBoxColumn DG_ManulaEzafeKarTime;
        private DataGridViewTextBoxColumn DG_KasreKar;
        private DataGridViewTextBoxColumn DG_ManulaKasreKarTime;
        private DataGridViewTextBoxColumn DG_ManulaMissionTime;
        private DataGridViewTextBoxColumn DG_ManulaVacationTime;
        private DataGridViewTextBoxColumn DG_ManulaFridayTime;
        private DataGridViewTextBoxColumn DG_ManulaShiftTime1;
        private DataGridViewTextBoxColumn DG_ManulaShiftTime2;
        private DataGridViewTextBoxColumn DG_ManulaShiftTime3;
        private DataGridViewTextBoxColumn DG_ManulaAbsentTime;
        private DataGridViewTextBoxColumn DG_ManulaNightTime;
        private DataGridViewTextBoxColumn DG_V1Time;
        private DataGridViewTextBoxColumn DG_K1Time;
        private DataGridViewTextBoxColumn DG_V2Time;
        private DataGridViewTextBoxColumn DG_K2Time;
        private DataGridViewTextBoxColumn DG_V3Time;
        private DataGridViewTextBoxColumn DG_K3Time;
        private DataGridViewTextBoxColumn DG_V4Time;
        private DataGridViewTextBoxColumn DG_K4Time;
        private DataGridViewTextBoxColumn DG_V5Time;
        private DataGridViewTextBoxColumn DG_K5Time;
        private DataGridViewTextBoxColumn DG_V6Time;
        private DataGridViewTextBoxColumn DG_K6Time;
        private DataGridViewTextBoxColumn DG_V7Time;
        private DataGridViewTextBoxColumn DG_K7Time;
        private DataGridViewTextBoxColumn DG_V8Time;
        private DataGridViewTextBoxColumn DG_K8Time;
        private LinkLabel LblDateM;
        private LabelX labelX4;
        private DataGridView DGrid;
#endif

        /// <summary>
        /// This also honours the local flag, so async callbacks can stop as soon as disposal
        /// begins, before the base class reports it.
        /// </summary>
        private bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion

        #region Properties
        ////تاریخ میلادی ابتدای ماه
        public DateTime DateM1
        {
            get
            {
                try
                {
                    // The date is converted to the display calendar, its day part is replaced with
                    // "01", and the result is converted back, which gives the first day of the
                    // same display-calendar month. If parsing fails, the current time is returned
                    // instead of throwing, so a bad _date quietly yields today.
                    return Utilities.CalendarToMiladi((Calendar.MiladiToCalture(_date)).Substring(0, 8) + "01");
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }

                return DateTime.Now;
            }
        }
        //تاریخ میلادی آخر ماه
        private DateTime DateM2
        {
            get
            {
                try
                {
                    // This is the last day of the display-calendar month at 23:59:59. As with
                    // DateM1, a failure falls back to the current time.
                    return CalendarTimeOfDay.EndDayOfMonthtCalendar(Calendar.MiladiToCalture(_date), "23:59:59");
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }

                return DateTime.Now;
            }
        }
        public TaradodFullDetView SelectedRow { get; private set; }
        public string SearchString { get; private set; }
        public LogOnPersonel SelectedTaradod
        {
            get
            {
                try
                {
                    if (SelectedRow == null)
                    {
                        return null;
                    }

                    // Only the entry/exit block can map to a single attendance record. A click
                    // anywhere else shows a message and yields null, so callers must treat null as
                    // "nothing to act on" rather than as an error.
                    if (DGrid.CurrentCell.ColumnIndex < DG_V1Time.Index ||
                        DGrid.CurrentCell.ColumnIndex > DG_K8Time.Index)
                    {
                        FMessageBox.Show("تغییر نوع تردد فقط روی ستونهای ورود یا خروج امکان پذیر است");
                        return null;
                    }

                    // The cast throws when the cell is empty or not a TimeSpan. The catch below
                    // then logs it and returns null, so an empty entry/exit cell also yields no
                    // record.
                    var time = (TimeSpan)DGrid.CurrentCell.Value;

                    // The grid's entry/exit columns V1..K8 are assumed to sit next to each other
                    // in the order V1, K1, V2, K2 … K8, so the column offset from DG_V1Time
                    // indexes TaradodsCurrentDay directly. For example, DG_K2Time is three columns
                    // past DG_V1Time and so maps to element 3. Reordering or inserting columns in
                    // that block breaks this mapping.
                    return SelectedRow.TaradodsCurrentDay[DGrid.CurrentCell.ColumnIndex - DG_V1Time.Index];
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }

                return null;
            }
        }

        /// <summary>
        /// -1 stands for "no person selected" when there is no row or the row has no person info.
        /// </summary>
        private int PersonId => SelectedRow?.PersonInfo?.Id ?? -1;
        private string PicPathSelected => SelectedRow?.PersonInfo?.PicPath ?? "";
        /// <summary>
        /// With no selected row this falls back to the current time rather than the report date.
        /// </summary>
        private DateTime CurrentRowDate => SelectedRow?.DateM ?? DateTime.Now;

        #endregion
        private List<StatuseTaradodEnumType> _statuseTaradod = new List<StatuseTaradodEnumType>(); 
        private List<Color> _dGridBackColors = new List<Color>();

        private IFormatProvider FormatTimespan = new TimeSpanFormatter();

        public FrmRptTaradodFullAll(string contextGuid, Font font, List<int> piDs, DateTime pDate1) : base(contextGuid, null)
        {
            try
            {
                _font = font;
                _personIDs = piDs;
                _date = pDate1;
                InitializeComponent();


            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void FrmRptTaradodFullAll_Load(object sender, EventArgs e)
        {
            try
            {

                // Without the daily-report permission the form closes straight away, before any
                // data loads. Each remaining menu item is then enabled from its own permission
                // flag, and items not listed here stay at their designer state.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportTaradodPersonnelOnADay)
                {
                    Close();
                    return;
                }
                CMS_DeleteAttendance.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodDelete;
                CMS_Morakhasi_Daily.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain;
                CMS_GharadadList.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadMain;
                CMS_ShiftList.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftMain;
                CMFriday.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkHoliday;
                CMSNobatkari1.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkShift;
                CMSNobatkari2.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkShift;
                CMSNobatkari3.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkShift;
                CMNight.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodWorkNight;
                CMS_ChangeTypeTaradod.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodEditManagement;
                EditManagementToolStripMenuItem.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodEditManagement;

                // A single style instance is shared by all time columns. Changing a property on
                // one column's DefaultCellStyle therefore changes every column that uses it. The
                // "hhmm" format is interpreted by TimeSpanFormatter.
                var dgridStyle = new DataGridViewCellStyle();
                var formatter = new TimeSpanFormatter();
                dgridStyle.FormatProvider = formatter;
                dgridStyle.Format = "hhmm";
                DG_ShiftTime.DefaultCellStyle = dgridStyle;
                DG_Hozor.DefaultCellStyle = dgridStyle;
                DG_EzafeKar.DefaultCellStyle = dgridStyle;
                DG_KasreKar.DefaultCellStyle = dgridStyle;
                DG_V1Time.DefaultCellStyle = dgridStyle;
                DG_V2Time.DefaultCellStyle = dgridStyle;
                DG_V3Time.DefaultCellStyle = dgridStyle;
                DG_V4Time.DefaultCellStyle = dgridStyle;
                DG_V5Time.DefaultCellStyle = dgridStyle;
                DG_V6Time.DefaultCellStyle = dgridStyle;
                DG_V7Time.DefaultCellStyle = dgridStyle;
                DG_V8Time.DefaultCellStyle = dgridStyle;
                DG_K1Time.DefaultCellStyle = dgridStyle;
                DG_K2Time.DefaultCellStyle = dgridStyle;
                DG_K3Time.DefaultCellStyle = dgridStyle;
                DG_K4Time.DefaultCellStyle = dgridStyle;
                DG_K5Time.DefaultCellStyle = dgridStyle;
                DG_K6Time.DefaultCellStyle = dgridStyle;
                DG_K7Time.DefaultCellStyle = dgridStyle;
                DG_K8Time.DefaultCellStyle = dgridStyle;

                // DG_EzafeKar and DG_KasreKar share the style above, so setting center alignment
                // here also centers every other column using that style.
                DG_EzafeKar.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_KasreKar.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaEzafeKarTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaKasreKarTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaMissionTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaVacationTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaFridayTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaNightTime.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaShiftTime1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaShiftTime2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                DG_ManulaShiftTime3.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                _clsColor = new ColorDet();
                // LoadData runs before InitCmsItems, so the menu setup happens after loading has
                // been started.
                LoadData();
                InitCmsItems();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async Task _cls_OnSummeryUpdate(object sender, AttendanceReportSummeryEventArgs e)
        {
            try
            {
                var token = e.Token;
                // This waits in 100 ms steps until the window handle exists, because BeginInvoke
                // throws before the handle is created. It gives up as soon as the form is disposed
                // or the load is cancelled, so a form closed mid-load never leaves this loop
                // running.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                } while (!IsHandleCreated);

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The token and the disposed flag are checked again inside the UI
                        // callback, because the form may close or a newer load may start between
                        // queuing the callback and running it.
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }

                        // The summary is read from _clsTaradodFullForDisplay, not from the event
                        // args. That field must already be assigned before this event fires, or
                        // this throws and the error is only logged.
                        var strsum = "کارکرد(" + _clsTaradodFullForDisplay.CountKarkerd + "):";
                        Lbldate.Text = Calendar.MiladiToCalture(_date) + " " +
                                       LanguageAndCalendar.Instance.CaltureCalender.GetDayNameOfWeek(_date);
                        LblDateM.Text = _date.Date.ToShortDateString() ?? "";
                        LblEzafe.Text = _clsTaradodFullForDisplay.SumEzafekarTime;
                        Lblkasr.Text = _clsTaradodFullForDisplay.SumKasrkarTime;
                        LblRows.Text = _clsTaradodFullForDisplay.ListTaradodDets.Count.ToString();
                        LblHozor.Text = _clsTaradodFullForDisplay.SumKarkerdTime;
                        // These four counts only cover records with the statuses First, Second,
                        // Absent and NoContract. Records with any other status are counted in
                        // LblRows but in none of these labels, so the four need not add up to the
                        // row count.
                        LblTaradodKamel.Text = _clsTaradodFullForDisplay.ListTaradodDets
                            .Count(p => p.TaradodStatus == StatuseTaradodEnumType.VOKHKamel).ToString();

                        LblTaradodNaghes.Text = _clsTaradodFullForDisplay.ListTaradodDets
                            .Count(p => p.TaradodStatus == StatuseTaradodEnumType.VOKHNaghes).ToString();
                        LblAbsent.Text = _clsTaradodFullForDisplay.ListTaradodDets
                            .Count(p => p.TaradodStatus == StatuseTaradodEnumType.Gheybat).ToString();
                        LblNoContract.Text = _clsTaradodFullForDisplay.ListTaradodDets
                            .Count(p => p.TaradodStatus == StatuseTaradodEnumType.AdamGharardad).ToString();
                        LblhozorSum.Text = strsum;
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task _cls_OnProcced(object sender, PercenteCompletedEventArgs e)
        {
            try
            {
                var token = e.Token;
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                } while (!IsHandleCreated);

                // The same wait-for-handle and cancellation pattern is used as for the summary
                // update, because progress events come from a background load.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // The bar stays visible only while items remain, so it hides itself once
                        // CurrentItem reaches TotalItems. Maximum is set before Value so the new
                        // value is not rejected against the old maximum. A CurrentItem above
                        // TotalItems would still make the Value setter throw, and that error is
                        // only logged.
                        progressBar1.Visible = e.Total > e.Current;
                        progressBar1.Maximum = e.Total;
                        progressBar1.Value = e.Current;
                        Refresh();
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// This scans from K8 back to V1 and returns the index of the right-most visible entry/exit
        /// column. It returns -1 when none of them is visible or the lookup fails, so callers must
        /// handle -1.
        /// </summary>
        private int GetLastTardodCellIndex()
        {
            try
            {
                if (DG_K8Time.Visible)
                    return DG_K8Time.Index;
                if (DG_V8Time.Visible)
                    return DG_V8Time.Index;
                if (DG_K7Time.Visible)
                    return DG_K7Time.Index;
                if (DG_V7Time.Visible)
                    return DG_V7Time.Index;
                if (DG_K6Time.Visible)
                    return DG_K6Time.Index;
                if (DG_V6Time.Visible)
                    return DG_V6Time.Index;
                if (DG_K5Time.Visible)
                    return DG_K5Time.Index;
                if (DG_V5Time.Visible)
                    return DG_V5Time.Index;
                if (DG_K4Time.Visible)
                    return DG_K4Time.Index;
                if (DG_V4Time.Visible)
                    return DG_V4Time.Index;
                if (DG_K3Time.Visible)
                    return DG_K3Time.Index;
                if (DG_V3Time.Visible)
                    return DG_V3Time.Index;
                if (DG_K2Time.Visible)
                    return DG_K2Time.Index;
                if (DG_V2Time.Visible)
                    return DG_V2Time.Index;
                if (DG_K1Time.Visible)
                    return DG_K1Time.Index;
                if (DG_V1Time.Visible)
                    return DG_V1Time.Index;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


            return -1;
        }
    }
}
