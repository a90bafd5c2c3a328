/*
 * Loads a Gharardad record and its saved ShiftProgrammableDet rows in the background, turns them
 * into ShiftDetView items, and builds one UCMonth calendar control per month between StartDate and
 * EndDate. If no rows exist, the user is asked to pick a shift in FrmShiftMain, and that shift's
 * ShiftDet entries seed the calendar instead. Selected days can be given shift codings through the
 * two-step BtnSelectGroup toggle. BtnAccept walks every day label across all months, merges runs
 * of consecutive days with the same coding into date ranges, deletes the stored rows and saves the
 * new list. Background code waits for the window handle and marshals control updates through
 * Invoke or BeginInvoke, stopping early when the form is disposed or _loadDataToken is cancelled.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Salary.UC;
using TimeAttendanceDAL.Utility;
using FormCustom.Waiting;
using PacketParser.Entities.Attendance;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift
{
    public class FrmShiftProgrammable : FormCustom.FormExtention
    {
        /// <summary>
        /// Calendar controls in display order; BtnAccept and the group-apply step walk this list to
        /// read and update every day label.
        /// </summary>
        private List<UCMonth> UCMonthlst = new();
        private CancellationTokenSource InitializeBtncancellationToken = new();
        /// <summary>
        /// Token source for the delete call; each delete cancels the previous source and replaces
        /// it.
        /// </summary>
        private CancellationTokenSource TokenFrm = new();
        private GharardadNew ClsGharardad;
        /// <summary>
        /// Set when the Gharardad had no stored rows at load; when false, saving first asks whether
        /// to overwrite the existing rows.
        /// </summary>
        private bool isEmptyBefore;
        /// <summary>
        /// Ensures the group-selection hints are shown only until the first successful coding
        /// selection.
        /// </summary>
        private bool isHelpDisplayed;
        private DateTime StartDate;
        private DateTime EndDate;
        /// <summary>
        /// Static, so the pending coding selection is shared by every instance of this form between
        /// the two clicks of BtnSelectGroup.
        /// </summary>
        public static List<ShiftCodeing> ShiftCodingLst { get; set; }
        /// <summary>
        /// Cancels background loading; Dispose cancels it so the polling loops and UI callbacks
        /// stop.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private bool _isDisposed;

        /// <summary>
        /// Combines the local flag with the base state so background checks see disposal as soon as
        /// Dispose starts, before base.Dispose runs.
        /// </summary>
        private bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Font handed to the child dialogs and to each UCMonth.
        /// </summary>
        private System.Drawing.Font _font;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.LabelX lblGharardadNo;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevComponents.DotNetBar.LabelX labelX39;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX lblEndDate;
        private DevComponents.DotNetBar.LabelX lblStartDate;
        private DevComponents.DotNetBar.LabelX lblFullName;
        internal DevComponents.DotNetBar.ButtonX BtnDelete;
        internal DevComponents.DotNetBar.ButtonX BtnSelectGroup;
        internal DevComponents.DotNetBar.ButtonX BtnExit;

        /// <summary>
        /// Runs once: the flag makes repeated calls return early. Tokens are cancelled before the
        /// components are disposed, so pending loads bail out rather than touch disposed controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                // Set first so code on other threads that checks IsDisposed stops before the
                // controls go away.
                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Labels and calendar are filled later by LoadDataAsync; the constructor only stores the
        /// date range and starts that task under a waiting indicator.
        /// </summary>
        public FrmShiftProgrammable(string contextGuid, Font font, int gharardadId, DateTime startDate, DateTime endDate) : base(contextGuid, true, true)
        {
            try
            {
                _font = font;
                InitializeComponent();

                StartDate = startDate;
                EndDate = endDate;

                // Stays disabled until the month controls are built, so an empty calendar cannot
                // be saved over stored rows.
                BtnAccept.Enabled = false;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, LoadDataAsync(gharardadId, token));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// Fetches the Gharardad first, then waits for the window handle because BeginInvoke needs
        /// one. It posts the header labels and then builds the calendar through
        /// InitializeBtnsAsync.
        /// </summary>
        private async Task LoadDataAsync(int gharardadId, CancellationToken token)
        {
            try
            {
                // Load data without UI access first
                ClsGharardad = await GharardadNew.GetAsync(ContextGuid, gharardadId, token);

                // Wait for the form to be fully initialized
                do
                {
                    // Polls every 100 ms; cancellation or disposal ends the wait so the loop
                    // cannot spin forever on a form that never shows.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!this.IsHandleCreated);

                // Use BeginInvoke instead of Invoke to avoid deadlocks
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        lblGharardadNo.Text = ClsGharardad.No;
                        lblFullName.Text = ClsGharardad.FullName;
                        lblStartDate.Text = PacketParser.Calendar.MiladiToCalture(StartDate);
                        lblEndDate.Text = PacketParser.Calendar.MiladiToCalture(EndDate);
                    }
                    catch (TaskCanceledException) { }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }));

                // Set before the month controls are added, which reduces flicker while the
                // calendar grows.
                DoubleBuffered = true;

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Initialize buttons only once during construction
                await InitializeBtnsAsync(token);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// The base form's OK_Click is routed to the same save handler as BtnAccept.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                OK_Click += BtnAccept_Click;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Builds the calendar from stored rows, or from a chosen shift when none exist. It enables
        /// BtnAccept only after at least one month control has been added.
        /// </summary>
        private async Task InitializeBtnsAsync(CancellationToken token)
        {
            try
            {
                // بارگذاری شیفت های برنامه زریزی شده
                List<ShiftProgrammableDet> lstShiftProgDets = await ShiftProgrammableDet.SelectRowByGharardadIDAsync(this.ContextGuid, ClsGharardad.ID, token);
                // Each stored row is converted one at a time, in the order the select returned
                // them.
                List<ShiftDetView> lstShiftDetView = new List<ShiftDetView>();

                foreach (ShiftProgrammableDet tsShiftProgD in lstShiftProgDets)
                    lstShiftDetView.Add(await ShiftDetView.ConvertToShiftDetViewAsync(this.ContextGuid, tsShiftProgD, token));

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Passed to every UCMonth; true only when the calendar is seeded from a chosen
                // shift rather than from stored rows.
                bool isFirst = false;

                // No stored rows: if the user declines, or picks nothing, the form keeps BtnAccept
                // disabled and sets DialogResult to Cancel.
                if (lstShiftDetView.Count <= 0)
                {
                    isFirst = true;
                    isEmptyBefore = true;

                    if (FMessageBox.Show(Utilities.GetTranslate("[برای قرارداد شیفت برنامه ریزی شده ای تعریف نشده است. ابتدا بایستی یکی از شیفت های موجود را انتخاب نموده سپس روی آن برنامه ریزی را انجام دهید. آیا مایل به ادامه هستید؟]"), "", FMessageBox.FMessageBoxButtons.YesNo,
                        FMessageBox.FMessageBoxIcon.Warning, FMessageBox.FMessageBoxDefaultButton.Button1) != DialogResult.Yes)
                    {
                        // Same handle wait as in LoadDataAsync, needed before Invoke can run.
                        while (!this.IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                            await Task.Delay(100);

                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        Invoke(new Action(() =>
                        {
                            try
                            {
                                BtnAccept.Enabled = false;
                            }
                            catch (Exception ex)
                            {
                                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                            }
                        }));
                        // Setting DialogResult on a modal form closes it.
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }

                    // The chosen shift is read after the dialog closes; a null result with OK
                    // means no shift is defined, which gets a warning and cancels.
                    FrmShiftMain clsFrm = new FrmShiftMain(this.ContextGuid, _font, true);

                    DialogResult? res = clsFrm.ShowDialog();

                    Shifts sfts = await clsFrm.GetSelectedShiftAsync(token);

                    if (res == DialogResult.OK)
                    {
                        if (sfts == null)
                        {
                            Utility.MessageBoxShowWarning("[قبل از تعیین شیفت برنامه ریزی بایستی از منوی شیفت، حداقل یک شیفت کاری تعریف شده باشد]",this.ContextGuid);
                            while (!this.IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                                await Task.Delay(100);

                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            Invoke(new Action(() =>
                            {
                                try
                                {
                                    BtnAccept.Enabled = false;
                                }
                                catch (Exception ex)
                                {
                                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                                }
                            }));
                            this.DialogResult = DialogResult.Cancel;
                            return;
                        }

                        if (sfts?.LstShiftDet != null)
                            foreach (ShiftDet sfd in sfts.LstShiftDet)
                            {
                                // DayOfWeeks is ordered Saturday to Friday, so index 0 is Sat and
                                // index 6 is Fri.
                                ShiftDetView clsDet = new ShiftDetView(this.ContextGuid)
                                {
                                    DateStartM = sfd.DateStartM,
                                    DateFinishM = sfd.DateFinishM,
                                    ShiftCodingId = sfd.ShiftCodingId,
                                    Description = sfd.Description,
                                    DayOfWeeks = new bool[] { sfd.Sat, sfd.Sun, sfd.Mon, sfd.Tue, sfd.Wed, sfd.Tur, sfd.Fri },
                                    WorkOnHolidaysWithOutFriDay = Convert.ToBoolean(sfts.StTatili),
                                    Fritype = sfd.FriType
                                };

                                // Resolves the coding details for this detail using the coding's
                                // CurrDate.
                                await ShiftDetView.SetClsShiftCodingAsync(this.ContextGuid, clsDet, sfd.ShiftCodeing.CurrDate, token);

                                lstShiftDetView.Add(clsDet);
                            }
                    }
                    else
                    {
                        while (!this.IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                            await Task.Delay(100);

                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        Invoke(new Action(() =>
                        {
                            try
                            {
                                BtnAccept.Enabled = false;
                            }
                            catch (Exception ex)
                            {
                                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                            }
                        }));
                    }

                }

                // Reached with an empty list when the chooser was not confirmed; the form then
                // stays open with no months and BtnAccept disabled.
                if (lstShiftDetView.Count <= 0)
                    return;

                string stDateTime = PacketParser.Calendar.MiladiToCalture(StartDate);

                string enDateTime = PacketParser.Calendar.MiladiToCalture(EndDate);

                var lstHoliday = await Holiday.GetAllAsync(this.ContextGuid, StartDate, EndDate, true, token);

                // stDateTime is not reset per pass, so months are built during the first pass
                // only; each UCMonth gets the whole lstShiftDetView list.
                for (int h = 0; h < lstShiftDetView.Count; ++h)
                {
                    // Ordinal comparison is correct only for equal-width "yyyy/MM/dd" strings.
                    // Example: start 1402/05/10, end 1402/07/20 builds months starting 05/10,
                    // 06/01 and 07/01, then 08/01 ends the loop. An end of exactly 07/01 would
                    // omit month 07.
                    while (enDateTime != null && stDateTime != null && string.Compare(stDateTime, enDateTime, StringComparison.Ordinal) < 0)
                    {
                        // The first month starts at the range's own start day; every later month
                        // starts on day 01.
                        UCMonth curMonth = new UCMonth(this.ContextGuid, _font, stDateTime, lstShiftDetView, lstHoliday, isFirst);

                        UCMonthlst.Add(curMonth);
                        curMonth.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold,
                            System.Drawing.GraphicsUnit.Point, ((byte)(178)));
                        curMonth.Location = new System.Drawing.Point(801, 3);
                        // Names run ucMonth1, ucMonth2 and so on, because the count is read after
                        // the Add.
                        curMonth.Name = "ucMonth" + UCMonthlst.Count.ToString();
                        curMonth.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                        curMonth.Size = new System.Drawing.Size(252, 186);
                        curMonth.TabIndex = 0;

                        // Adding to the flow panel must happen on the UI thread; the panel
                        // positions each control itself.
                        Invoke(new Action(() =>
                        {
                            try
                            {
                                flowLayoutPanel1.Controls.Add(curMonth);
                            }
                            catch (Exception ex)
                            {
                                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                            }
                        }));

                        // Keeps "yyyy/", adds one to the month and resets the day to 01, e.g.
                        // 1402/05/10 becomes 1402/06/01.
                        stDateTime = stDateTime.Substring(0, 5) + (int.Parse(stDateTime.Substring(5, 2)) + 1).ToString("00") + "/01";

                        // Month 13 rolls into the next year, e.g. 1402/13/01 becomes 1403/01/01.
                        if (stDateTime.Substring(5, 2) == "13")
                            stDateTime = (int.Parse(stDateTime.Substring(0, 4)) + 1).ToString() + "/01/01";
                    }
                }

                // Wait for the UI thread to be ready and enable the button
                while (!this.IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                    await Task.Delay(100);

                // BtnAccept is enabled only when the calendar was built and the form is still
                // alive.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                Invoke(new Action(() =>
                {
                    try
                    {
                        BtnAccept.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Rebuilds all rows from the calendar and replaces the stored ones. Each day label holds a
        /// list of codings, and position iShifts is handled in its own pass over all days.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                // A default token cannot be cancelled, so the delete and save run to completion.
                var token = new CancellationToken();

                // Only asks when rows already existed. Cancel leaves the form open; No discards
                // the edits and closes without saving; Yes continues.
                if (!isEmptyBefore)
                {
                    DialogResult res = FMessageBox.Show(Utilities.GetTranslate("[قبلاً برای این قرارداد شیفت برنامه ریزی شده ای وجود داشته است .آیا میخواهید عملیات ذخیره ادامه پیدا کند؟]"), Utilities.GetTranslate("[هشدار]"),
                        FMessageBox.FMessageBoxButtons.YesNoCancel, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button1);

                    if (res == DialogResult.Cancel)
                        return;

                    if (res == DialogResult.No)
                    {
                        ResetControlChanged();
                        Close();
                        return;
                    }
                }

                // XDet is the row being extended; it spans consecutive days with the same coding
                // at the current position.
                List<ShiftProgrammableDet> xShiftProgDets = new();
                ShiftProgrammableDet XDet = null;

                bool readLoop = true;

                // اول تک تک شیفت هارو برنامه نویسی می کنیم
                int iShifts = 0;
                // One pass per coding position. Passes continue while any day still has a coding
                // at index iShifts, so the pass count equals the longest coding list on any day.
                while (readLoop)
                {
                    readLoop = false;

                    // loep برای تمام ماه ها
                    foreach (UCMonth tMonth in UCMonthlst)
                    {
                        // loep برای تمام روزهایی که در ماه قرار دارند
                        foreach (UCLblDay ucLbl in tMonth.UcLblDays)
                        {
                            // اگر اولی بیشتر از 0 بود یعنی برای روز کاری در نظر گرفته شده است
                            if (iShifts < ucLbl.tShiftCodeings.Count)
                            {
                                readLoop = true;
                                // A new row starts when the coding differs from the previous
                                // day's. Example for position 0: days 1–3 coding A, day 4 B, day 5
                                // none, day 6 A give rows A(1–3), B(4), A(6). A day without a
                                // coding at this position sets XDet to null and breaks the run.
                                if (XDet == null || XDet.ShiftCodingID != ucLbl.tShiftCodeings[iShifts].Id)
                                {
                                    XDet = new ShiftProgrammableDet(this.ContextGuid)
                                    {
                                        GharardadID = ClsGharardad.ID,
                                        ShiftCodingID = ucLbl.tShiftCodeings[iShifts].Id,
                                        DateStartM = ucLbl.DateM,
                                        Desc = ucLbl.tShiftCodeings[iShifts].Description,
                                        WorkOnHolidays = Convert.ToBoolean(ucLbl.workOnHolidayWithOutFriday),
                                        FriDayType = ucLbl.FriDayType
                                    };
                                    xShiftProgDets.Add(XDet);
                                }

                                // Moves the row's end to the last second of this day, so a row
                                // from day 1 to 3 ends at 23:59:59 on day 3.
                                XDet.DateFinishM = ucLbl.DateM.AddDays(1).AddSeconds(-1);
                            }
                            else
                                XDet = null;
                        }
                    }

                    // XDet is cleared between passes, so a run never continues from one coding
                    // position into the next.
                    iShifts++;
                    XDet = null;
                }

                // حذف مقادیر قبلی
                await ShiftProgrammableDet.DeleteByGharardadAsync(this.ContextGuid, ClsGharardad.ID, token);

                // Stored rows were deleted just before, so the saved list fully replaces them; an
                // empty calendar saves no rows.
                await ShiftProgrammableDet.SaveListAsync(this.ContextGuid, xShiftProgDets, ClsGharardad.PersonId, token);

                ResetControlChanged();
                Utility.MessageBoxShowByNotif(true, PacketParser.Entities.NotificationEnum.Success, "[اطلاعات با موفقیت ثبت شد]", "", 3);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Removes every stored row for this Gharardad after confirmation, then closes without
        /// rebuilding the calendar.
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The default button is the second one, so pressing Enter declines the delete.
                if (FMessageBox.Show(Utilities.GetTranslate("[آیا مایل به حذف این شیفت برنامه ریزی شده میباشید؟]"), "", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button2)
                    != DialogResult.Yes)
                    return;

                // Any earlier delete still running is cancelled before a new token is used.
                TokenFrm?.Cancel();
                TokenFrm = new CancellationTokenSource();
                CancellationToken token = TokenFrm.Token;

                await ShiftProgrammableDet.DeleteByGharardadAsync(this.ContextGuid, ClsGharardad.ID, token);

                Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Two-step toggle chosen by the button's current text. The first click picks codings and
        /// disables BtnAccept; the second applies them to the selected days and re-enables
        /// BtnAccept.
        /// </summary>
        private async void BtnSelectGroup_Click(object sender, EventArgs e)
        {
            try
            {
                // The check compares against the translated label, so the text set in both
                // branches must use the same translation.
                if (BtnSelectGroup.Text == Utilities.GetTranslate("[انتخاب گروهی]"))
                {
                    if (!isHelpDisplayed)
                        Utility.MessageBoxShowByNotif(true, PacketParser.Entities.NotificationEnum.Exclamtion, "[ابتدا شیفت یا شیفتهای مورد نظر را انتخاب کنید]", "", 3);

                    FrmShiftCodeingList clsFrm = new FrmShiftCodeingList(this.ContextGuid, _font, true, TypeShiftEnumType.Free, new List<ShiftCodeing>());

                    if (clsFrm.ShowDialog() == DialogResult.OK)
                    {
                        if (!isHelpDisplayed)
                        {
                            Utility.MessageBoxShowByNotif(true, PacketParser.Entities.NotificationEnum.Information, "[حال روزهای مورد نظر را انتخاب نمائید. در نهایت روی ثبت موقت کلیک کنید]", "", 10);
                            isHelpDisplayed = true;
                        }

                        // Held until the second click; the button text switches so the next click
                        // takes the apply branch.
                        ShiftCodingLst = clsFrm.ListShiftCodeingsSelected;
                        BtnSelectGroup.Text = Utilities.GetTranslate("[ثبت موقت]");

                        // Saving is blocked while a selection is pending so half-applied changes
                        // are not stored.
                        BtnAccept.Enabled = false;
                    }
                }
                else
                {
                    // Every selected day gets a reference to the same list instance; ResetLblDay
                    // then refreshes the label even when no codings were chosen.
                    foreach (UCMonth mth in UCMonthlst)
                    {
                        foreach (UCLblDay dDay in mth.UcLblDays)
                        {
                            if (dDay.isSelected)
                            {
                                if (ShiftCodingLst != null)
                                    dDay.tShiftCodeings = ShiftCodingLst;

                                dDay.ResetLblDay();
                            }
                        }
                    }

                    BtnSelectGroup.Text = Utilities.GetTranslate("[انتخاب گروهی]");
                    // Clearing the static list also drops the selection for any other open
                    // instance of this form.
                    BtnAccept.Enabled = true;
                    ShiftCodingLst = null;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Closes directly, without the unsaved-changes handling that the No answer in
        /// BtnAccept_Click performs.
        /// </summary>
        private void BtnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Designer layout: buttons are anchored to the bottom, flowLayoutPanel1 fills the middle
        /// and scrolls, BtnCancel is the CancelButton with DialogResult Cancel so Esc closes the
        /// form, and the form opens maximized.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnSelectGroup = new DevComponents.DotNetBar.ButtonX();
            this.BtnDelete = new DevComponents.DotNetBar.ButtonX();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX39 = new DevComponents.DotNetBar.LabelX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.lblEndDate = new DevComponents.DotNetBar.LabelX();
            this.lblStartDate = new DevComponents.DotNetBar.LabelX();
            this.lblFullName = new DevComponents.DotNetBar.LabelX();
            this.lblGharardadNo = new DevComponents.DotNetBar.LabelX();
            this.BtnExit = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.BtnExit);
            this.panelEx1.Controls.Add(this.BtnSelectGroup);
            this.panelEx1.Controls.Add(this.BtnDelete);
            this.panelEx1.Controls.Add(this.flowLayoutPanel2);
            this.panelEx1.Controls.Add(this.flowLayoutPanel1);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.labelX39);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.lblEndDate);
            this.panelEx1.Controls.Add(this.lblStartDate);
            this.panelEx1.Controls.Add(this.lblFullName);
            this.panelEx1.Controls.Add(this.lblGharardadNo);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(789, 508);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 4;
            // 
            // BtnSelectGroup
            // 
            this.BtnSelectGroup.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSelectGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnSelectGroup.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnSelectGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnSelectGroup.Image = global::TimeAttendanceUI.Properties.Resources.report_check;
            this.BtnSelectGroup.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnSelectGroup.Location = new System.Drawing.Point(214, 437);
            this.BtnSelectGroup.Name = "BtnSelectGroup";
            this.BtnSelectGroup.Padding = new System.Windows.Forms.Padding(2);
            this.BtnSelectGroup.Size = new System.Drawing.Size(95, 33);
            this.BtnSelectGroup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnSelectGroup.TabIndex = 36;
            this.BtnSelectGroup.Text = "[انتخاب گروهی]";
            this.BtnSelectGroup.Click += new System.EventHandler(this.BtnSelectGroup_Click);
            // 
            // BtnDelete
            // 
            this.BtnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnDelete.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
            this.BtnDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnDelete.Location = new System.Drawing.Point(421, 438);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(95, 33);
            this.BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDelete.TabIndex = 35;
            this.BtnDelete.Text = "[حذف] (Delete)    ";
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(534, 437);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(243, 35);
            this.flowLayoutPanel2.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 42);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(765, 362);
            this.flowLayoutPanel1.TabIndex = 34;
            // 
            // labelX5
            // 
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX5.Location = new System.Drawing.Point(146, 12);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(19, 23);
            this.labelX5.TabIndex = 33;
            this.labelX5.Text = "[تا]:";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX3.Location = new System.Drawing.Point(294, 12);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(99, 23);
            this.labelX3.TabIndex = 33;
            this.labelX3.Text = "[تاریخ قرارداد از]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX1.Location = new System.Drawing.Point(493, 12);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(122, 23);
            this.labelX1.TabIndex = 33;
            this.labelX1.Text = "[نام و نام خانوادگی]:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX39
            // 
            this.labelX39.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX39.BackColor = System.Drawing.Color.Transparent;
            this.labelX39.BackgroundStyle.Class = "";
            this.labelX39.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX39.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX39.Location = new System.Drawing.Point(669, 12);
            this.labelX39.Name = "labelX39";
            this.labelX39.Size = new System.Drawing.Size(96, 23);
            this.labelX39.TabIndex = 33;
            this.labelX39.Text = "[شماره قرارداد]:";
            this.labelX39.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.ForeColor = System.Drawing.Color.Black;
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(113, 436);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(95, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 4;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(315, 437);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(100, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 3;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // lblEndDate
            // 
            this.lblEndDate.BackgroundStyle.Class = "";
            this.lblEndDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblEndDate.ForeColor = System.Drawing.Color.DarkRed;
            this.lblEndDate.Location = new System.Drawing.Point(24, 12);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(116, 23);
            this.lblEndDate.TabIndex = 10;
            this.lblEndDate.Text = "-----";
            // 
            // lblStartDate
            // 
            this.lblStartDate.BackgroundStyle.Class = "";
            this.lblStartDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblStartDate.ForeColor = System.Drawing.Color.DarkRed;
            this.lblStartDate.Location = new System.Drawing.Point(171, 12);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(117, 23);
            this.lblStartDate.TabIndex = 10;
            this.lblStartDate.Text = "-----";
            // 
            // lblFullName
            // 
            this.lblFullName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFullName.BackgroundStyle.Class = "";
            this.lblFullName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblFullName.ForeColor = System.Drawing.Color.DarkRed;
            this.lblFullName.Location = new System.Drawing.Point(399, 12);
            this.lblFullName.Name = "lblFullName";
            this.lblFullName.Size = new System.Drawing.Size(88, 23);
            this.lblFullName.TabIndex = 10;
            this.lblFullName.Text = "-----";
            // 
            // lblGharardadNo
            // 
            this.lblGharardadNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGharardadNo.BackgroundStyle.Class = "";
            this.lblGharardadNo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblGharardadNo.ForeColor = System.Drawing.Color.DarkRed;
            this.lblGharardadNo.Location = new System.Drawing.Point(621, 12);
            this.lblGharardadNo.Name = "lblGharardadNo";
            this.lblGharardadNo.Size = new System.Drawing.Size(42, 23);
            this.lblGharardadNo.TabIndex = 10;
            this.lblGharardadNo.Text = "-----";
            // 
            // BtnExit
            // 
            this.BtnExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnExit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnExit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnExit.Image = global::TimeAttendanceUI.Properties.Resources.gnome_application_exit;
            this.BtnExit.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnExit.Location = new System.Drawing.Point(12, 437);
            this.BtnExit.Name = "BtnExit";
            this.BtnExit.Padding = new System.Windows.Forms.Padding(2);
            this.BtnExit.Size = new System.Drawing.Size(95, 33);
            this.BtnExit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnExit.TabIndex = 37;
            this.BtnExit.Text = "[خروج]";
            this.BtnExit.Click += new System.EventHandler(this.BtnExit_Click);
            // 
            // FrmShiftProgrammable
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(789, 530);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmShiftProgrammable";
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[شیفت خاص یک کارمند]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Controls.SetChildIndex(this.panelEx1, 0);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
