#region
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using PacketParser;
using PacketParser.Attendance.Entities;
using Serilog;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.View.Taradod;
using TimeAttendanceDevices;
#endregion



namespace TimeAttendanceUI.Forms.Reports;

public partial class FrmRptTaradodFull : BaseForm
{
    #region Fields

    /// <summary>
    /// One column per clock-in/clock-out pair; eight slots match the eight V/K column pairs in the
    /// grid.
    /// </summary>
    private readonly DataGridViewTextBoxColumn[] _lstDgv = new DataGridViewTextBoxColumn[8];
    private readonly DataGridViewTextBoxColumn[] _lstDgkh = new DataGridViewTextBoxColumn[8];
    private DateTime _date1 = DateTime.Now;

    private DateTime _date2 = DateTime.Now;
    private Font _font;
    private CancellationTokenSource _tokenReloadGrid;
    private CancellationTokenSource _tokenReOrderGrid;
    private CancellationTokenSource _tokenShift;
    private CancellationTokenSource _tokenGetGharadad;
    private CancellationTokenSource _tokenStatuseTaradod;
    private CancellationTokenSource _tokenUpdateTaradodFull;
    private int _personId;
    private bool _isFirstTimeLoad = true;
    private ColorDet _clsColor;
    private DateTime? _rowSelected;
    private TimeAttendanceDAL.Dal.DALNENORPerson.Person _clsPerson;
    private GharardadNew _clsGharardad;
    private bool _loadClsTarardodFull;
    private bool _isDisposed;
    private int lastSelectedCellIndex;
    private int lastSelectedrowIndex;

    #endregion



#if OTHER_VERSION // repeats of the designer's fields (FrmRptTaradodFull.Designer.cs, built)
    #region Controls

    private IContainer components;
    private PanelEx panelEx1;
    private LabelX labelX3;
    private LabelX labelX2;
    private LabelX LblEzafe;
    private LabelX LblHozor;
    private LabelX LblRows;
    private LabelX LblRow;
    private LabelX LblKasrsum;
    private LabelX LblhozorSum;
    private BindingSource personBindingSource;
    private ButtonX BtnPrint;
    private ButtonX Btnfish;
    private LabelX LblForCodeTafsil;
    private PictureBox PicPerson;
    private LabelX labelX1;
    private LabelX Lblkasr;
    private LinkLabel LblName;
    private LabelX labelX5;
    private LinkLabel LblMonth;
    private LinkLabel LblYear;
    private LinkLabel LblCodeTafsil;
    private ContextMenuStrip CMS;
    private ToolStripMenuItem CMS_Morakhasi_Daily;
    private ToolStripMenuItem CMS_GharadadList;
    private ToolStripMenuItem CMS_ShiftList;
    private ToolStripMenuItem CMS_PersonInfo;
    private ToolStripMenuItem CMS_DeleteAttendance;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem EditManagementToolStripMenuItem;
    private ToolStripMenuItem CMEK;
    private ToolStripMenuItem CMKK;
    private ToolStripMenuItem CMMission;
    private ToolStripMenuItem CMVacation;
    private ToolStripMenuItem CMFriday;
    private ToolStripMenuItem CMSNobatkari1;
    private ToolStripMenuItem CMSNobatkari2;
    private ToolStripMenuItem CMSNobatkari3;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripMenuItem CMAbsent;
    private ToolStripMenuItem CMNight;
    private LabelX LblLeaveName;
    private LabelX LblLeaveValueDay;
    private LabelX LblShiftName1;
    private LabelX LblMissionName;
    private LabelX LblHolidayName;
    private LabelX LblNightWorkName;
    private LabelX LblShiftValue1;
    private LabelX LblMissionValue;
    private LabelX LblHolidayValue;
    private LabelX LblNightWorkValue;
    private ToolStripMenuItem CMS_InsertMorakhasi;
    private LabelX labelX7;
    private LabelX LblGheybat;
    private ToolStripMenuItem CMS_ChangeTypeTaradod;
    private LabelX labelX8;
    private LabelX LblLeaveValueHour;
    private LabelX labelX6;
    private ButtonX btnBack;
    private ButtonX btnNext;
    private LabelX labelX9;
    private LabelX labelX10;
    private LabelX labelX11;
    private LabelX labelX12;
    private LabelX labelX13;
    private LabelX labelX14;
    private LabelX labelX15;
    private LabelX labelX16;
    private LabelX LblTatilValue;
    private LabelX labelX17;
    private LabelX labelX18;
    private LabelX lblJarime;
    private ToolStripMenuItem CmsViewGharardadOfThisPerson;
    private LinkLabel LblGharardadId;
    private LabelX labelX19;
    private LabelX LblKarKardMozafi;
    private LabelX LblMoazzafi;
    private LabelX labelX21;
    private LabelX LblMoazzafiMonth;
    private LabelX LblShiftName3;
    private LabelX LblShiftValue3;
    private LabelX LblShiftName2;
    private LabelX LblShiftValue2;
    private LabelX labelX20;
    private LabelX labelX4;
    private Panel panel1;
    private ToolStripMenuItem CmsRequestedVacationHourly;
    private BindingSource TaradodFullDetViewbindingSource;
    private DataGridView DGrid;
    private ToolStripMenuItem CmsEditTaradod;
    private DataGridViewTextBoxColumn DG_Index;
    private DataGridViewTextBoxColumn DG_Dayofweek;
    private DataGridViewTextBoxColumn DG_TaradodStatusName;
    private DataGridViewTextBoxColumn DG_ShiftTime;
    private DataGridViewTextBoxColumn DG_Hozor;
    private DataGridViewTextBoxColumn DG_EzafeKar;
    private DataGridViewTextBoxColumn DG_KasreKar;
    private DataGridViewTextBoxColumn DG_ManulaEzafeKarTime;
    private DataGridViewTextBoxColumn DG_ManulaKasreKarTime;
    private DataGridViewTextBoxColumn DG_ManulaAbsentTime;
    private DataGridViewTextBoxColumn DG_ManulaVacationTime;
    private DataGridViewTextBoxColumn DG_ManulaMissionTime;
    private DataGridViewTextBoxColumn DG_ManulaNightTime;
    private DataGridViewTextBoxColumn DG_ManulaFridayTime;
    private DataGridViewTextBoxColumn DG_ManulaShiftTime1;
    private DataGridViewTextBoxColumn DG_ManulaShiftTime2;
    private DataGridViewTextBoxColumn DG_ManulaShiftTime3;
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

    #endregion
#endif



    #region constructors

    /// <summary>
    /// Opens the form for a person and date range, and loads the data itself in Load. rowSelected
    /// is kept only when it is provided.
    /// </summary>
    public FrmRptTaradodFull(string contextGuid, Font font, DateTime date1, DateTime date2, int personId,
        DateTime? rowSelected = null)
        : base(contextGuid)
    {
        try
        {
            _font = font;
            InitializeComponent();
            Font = font;
            DGrid.Font = font;
            if (rowSelected != null) _rowSelected = rowSelected;
            _date1 = date1;
            _date2 = date2;
            this._personId = personId;
            this._loadClsTarardodFull = true;
        }
        catch (Exception ex) { Log.Error(ex, ""); }
    }

    /// <summary>
    /// Opens the form on an already-built TaradodFull. The navigation buttons and the label links
    /// are disabled, so the view stays on that single dataset.
    /// </summary>
    public FrmRptTaradodFull(string contextGuid, Font font, TaradodFull pTaradodFull)
        : base(contextGuid)
    {
        try
        {
            _font = font;
            #region صحت سنجی

            // Rejects a dataset without a valid person id. The exception is caught and logged
            // below, which leaves the form partly built.
            if (pTaradodFull.ClsPerson.Id <= 0)
                throw new InvalidOperationException("pTaradodFull.ClsPerson.Id <= 0");

            #endregion



            InitializeComponent();
            Font = _font;
            DGrid.Font = _font;

            _date1 = pTaradodFull.DateMin;
            _date2 = pTaradodFull.DateMax;
            ClsTaradodFull = pTaradodFull;
            _clsPerson = pTaradodFull.ClsPerson;
            this._personId = _clsPerson.Id;
            this._loadClsTarardodFull = false;
            Btnfish.Enabled = btnBack.Enabled = btnNext.Enabled = false;
            ReleaseLableEvents();
        }
        catch (Exception ex) { Log.Error(ex, ""); }
    }

    #endregion



    #region    متدهای برنامه

    #region متدهای کلیک وامثالهم

    /// <summary>
    /// Also reports disposed as soon as the local flag is set, even before the base control
    /// finishes disposing.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;
    /// <summary>
    /// DateTime.MinValue means no row is selected.
    /// </summary>
    public DateTime CurrentRowDate => SelectedRow != null ? SelectedRow.DateM : DateTime.MinValue;
    public TaradodFull ClsTaradodFull { get; private set; }
    public TaradodFullDetView SelectedRow { get; private set; }
    private LogOnPersonel SelectedTaradod
    {
        get
        {
            try
            {
                if (SelectedRow == null) return null;
                // Uses the last selected cell, so with a multi-cell selection the most recently
                // added cell decides which entry is returned. Throws when nothing is selected; the
                // catch turns that into null.
                var columnIndex = DGrid?.SelectedCells[DGrid.SelectedCells.Count - 1].ColumnIndex;
                if (columnIndex == 0) return null;
                // Only the sixteen V1..K8 columns map to attendance entries; any other column
                // yields null.
                if (columnIndex < DG_V1Time.Index | columnIndex > DG_K8Time.Index) return null;
                // Maps the grid column to a 1-based slot: V1 gives 1, K1 gives 2, V2 gives 3, and
                // so on. For example, a column four places after V1 gives 5, which is V3.
                var columnValue = columnIndex - DG_V1Time.Index + 1;
                if (columnValue < 1 | columnValue > 16) return null;
                // Odd values are clock-ins (Vtaradod) and even values are clock-outs (Ktaradod) of
                // pair (value - 1) / 2. This assumes the V and K columns alternate in the designer
                // order, starting at DG_V1Time.
                var log = columnValue switch
                {
                    1 => SelectedRow.CoupleTaradodCurrentDay[0].Vtaradod,
                    2 => SelectedRow.CoupleTaradodCurrentDay[0].Ktaradod,
                    3 => SelectedRow.CoupleTaradodCurrentDay[1].Vtaradod,
                    4 => SelectedRow.CoupleTaradodCurrentDay[1].Ktaradod,
                    5 => SelectedRow.CoupleTaradodCurrentDay[2].Vtaradod,
                    6 => SelectedRow.CoupleTaradodCurrentDay[2].Ktaradod,
                    7 => SelectedRow.CoupleTaradodCurrentDay[3].Vtaradod,
                    8 => SelectedRow.CoupleTaradodCurrentDay[3].Ktaradod,
                    9 => SelectedRow.CoupleTaradodCurrentDay[4].Vtaradod,
                    10 => SelectedRow.CoupleTaradodCurrentDay[4].Ktaradod,
                    11 => SelectedRow.CoupleTaradodCurrentDay[5].Vtaradod,
                    12 => SelectedRow.CoupleTaradodCurrentDay[5].Ktaradod,
                    13 => SelectedRow.CoupleTaradodCurrentDay[6].Vtaradod,
                    14 => SelectedRow.CoupleTaradodCurrentDay[6].Ktaradod,
                    15 => SelectedRow.CoupleTaradodCurrentDay[7].Vtaradod,
                    16 => SelectedRow.CoupleTaradodCurrentDay[7].Ktaradod,
                    _ => null
                };

                // Stamps the entry with the row's person so the context actions know whose entry
                // it is. A null entry in that slot throws here, and the catch returns null.
                log.PersonId = SelectedRow.PersonInfo.Id;
                return log;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
    }
    /// <summary>
    /// Returns the entry in the cell just left of the selected one. For example, selecting K1
    /// returns V1 and selecting V2 returns K1.
    /// </summary>
    private LogOnPersonel SelectedTaradodOneBack
    {
        get
        {
            try
            {
                if (SelectedRow == null) return null;
                var columnIndex = DGrid?.SelectedCells[DGrid.SelectedCells.Count - 1].ColumnIndex;
                if (columnIndex == 0) return null;
                // Starts at K1 rather than V1 because V1 has no entry before it.
                if (columnIndex < DG_K1Time.Index | columnIndex > DG_K8Time.Index) return null;
                var columnValue = columnIndex - DG_V1Time.Index + 1;
                if (columnValue < 1 | columnValue > 16) return null;
                // Shifting the value down by one selects the previous slot, so case 16 (K8) cannot
                // be reached here.
                var col = columnValue - 1;
                var log = col switch
                {
                    1 => SelectedRow.CoupleTaradodCurrentDay[0].Vtaradod,
                    2 => SelectedRow.CoupleTaradodCurrentDay[0].Ktaradod,
                    3 => SelectedRow.CoupleTaradodCurrentDay[1].Vtaradod,
                    4 => SelectedRow.CoupleTaradodCurrentDay[1].Ktaradod,
                    5 => SelectedRow.CoupleTaradodCurrentDay[2].Vtaradod,
                    6 => SelectedRow.CoupleTaradodCurrentDay[2].Ktaradod,
                    7 => SelectedRow.CoupleTaradodCurrentDay[3].Vtaradod,
                    8 => SelectedRow.CoupleTaradodCurrentDay[3].Ktaradod,
                    9 => SelectedRow.CoupleTaradodCurrentDay[4].Vtaradod,
                    10 => SelectedRow.CoupleTaradodCurrentDay[4].Ktaradod,
                    11 => SelectedRow.CoupleTaradodCurrentDay[5].Vtaradod,
                    12 => SelectedRow.CoupleTaradodCurrentDay[5].Ktaradod,
                    13 => SelectedRow.CoupleTaradodCurrentDay[6].Vtaradod,
                    14 => SelectedRow.CoupleTaradodCurrentDay[6].Ktaradod,
                    15 => SelectedRow.CoupleTaradodCurrentDay[7].Vtaradod,
                    _ => null
                };
                return log;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
    }
    /// <summary>
    /// Returns the whole clock-in/clock-out pair under the selected cell. Both the V and K column
    /// of a pair map to the same CoupleTaradod.
    /// </summary>
    private CoupleTaradod SelectedCoupleTaradod
    {
        get
        {
            try
            {
                if (SelectedRow == null) return null;
                var columnIndex = DGrid?.SelectedCells[DGrid.SelectedCells.Count - 1].ColumnIndex;
                if (columnIndex == 0) return null;
                if (columnIndex < DG_V1Time.Index | columnIndex > DG_K8Time.Index) return null;
                var columnValue = columnIndex - DG_V1Time.Index + 1;
                if (columnValue < 1 | columnValue > 16) return null;
                // Values 2n-1 and 2n both give index n-1. For example, 5 and 6 both give pair [2].
                var couple = columnValue switch
                {
                    1 => SelectedRow.CoupleTaradodCurrentDay[0],
                    2 => SelectedRow.CoupleTaradodCurrentDay[0],
                    3 => SelectedRow.CoupleTaradodCurrentDay[1],
                    4 => SelectedRow.CoupleTaradodCurrentDay[1],
                    5 => SelectedRow.CoupleTaradodCurrentDay[2],
                    6 => SelectedRow.CoupleTaradodCurrentDay[2],
                    7 => SelectedRow.CoupleTaradodCurrentDay[3],
                    8 => SelectedRow.CoupleTaradodCurrentDay[3],
                    9 => SelectedRow.CoupleTaradodCurrentDay[4],
                    10 => SelectedRow.CoupleTaradodCurrentDay[4],
                    11 => SelectedRow.CoupleTaradodCurrentDay[5],
                    12 => SelectedRow.CoupleTaradodCurrentDay[5],
                    13 => SelectedRow.CoupleTaradodCurrentDay[6],
                    14 => SelectedRow.CoupleTaradodCurrentDay[6],
                    15 => SelectedRow.CoupleTaradodCurrentDay[7],
                    16 => SelectedRow.CoupleTaradodCurrentDay[7],
                    _ => null
                };
                return couple;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
    }


#if OTHER_VERSION // another version's Load; .Load's FrmRptTaradodFull_Load is built
    /// <summary>
    /// async void because this is a WinForms event handler. Any exception after an await is caught
    /// and logged here, so it never reaches the caller.
    /// </summary>
    private async void FrmRptTaradodFull_Load(object sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        try
        {
            // Only the constructor that takes a person id sets this flag. The constructor that
            // takes a TaradodFull already supplies the data, so there is nothing to fetch.
            if (_loadClsTarardodFull)
            {

                ClsTaradodFull = new TaradodFull();

                if (!ClsTaradodFull.IsValid())
                    throw new ArgumentNullException(nameof(ClsTaradodFull) + ".IsValid()");



                // Loads the range for the person. The returned index picks the row for _date2, and
                // that row becomes the initial selection.
                var rowNum = await ClsTaradodFull.OrderList(
                    _date2,
                    _personId);
                SelectedRow = ClsTaradodFull[rowNum];
                _clsPerson = ClsTaradodFull.ClsPerson;
            }

            // FormSetting and the color lookup must run before the grid is configured and filled,
            // because those steps read _clsColor.
            FormSetting();
            _clsColor = PubFunc.GetRowColors();
            FillPicture(_personId);

            DGridSetting();
            // Summary labels are filled from SelectedRow, so it must be set before this point. In
            // the TaradodFull constructor path nothing assigns it, so it stays null unless
            // something else sets it.
            await FillForm(SelectedRow);
            await ShowTaradod();

            // Contract and shift lookups depend on PersonInfo of the selected row. Shifts are
            // shown only when the row has at least one.
            await GetGharardad(SelectedRow.PersonInfo.Id);
            if (SelectedRow.CurrentPersonShifts.Any()) await ShowShift();
        }
        catch (Exception ex) { Log.Error(ex, ""); }
        finally { Cursor = Cursors.Default; }
    }

#endif
    #endregion    

    #endregion
}
