/*
 * Loads and shows one person's attendance records for a date range in the report grid, and sets up
 * its menus, labels, picture and tooltips. ReloadGridAsync is the entry point: it debounces
 * requests and runs the contract load, the optional record load and FillGridAsync on a worker task
 * behind a progress waiter. FillGridAsync binds the rows, then calls InitGridAsync, which sets
 * columns before colouring cells and building tooltips in parallel. Every step waits for the
 * window handle before it marshals work to the UI thread with BeginInvoke. Two cancellation
 * sources are shared: _tokenReloadGrid for a whole reload, and _tokenReOrderGrid for the colour
 * and tooltip passes.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using EntityCache.Business.Attendance;
using FormCustom;
using FormCustom.Waiting;
using Newtonsoft.Json.Linq;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using PacketParser.Utility;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendance.ValidatorAttribute;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Reports;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Forms.Reports
{
    /// <summary>
    /// مشاهده سایر اطلاعات دیگر تردد
    /// </summary>
    public partial class FrmRptTaradodFull : BaseForm
    {
        #region InitMenuStripItems
        /// <summary>
        /// Puts translated captions on the grid's context menu items; any failure is logged and the
        /// remaining captions are not set.
        /// </summary>
        private void InitMenuStripItems()
        {
            try
            {
                CMS_DeleteAttendance.Text = Utilities.GetTranslate("[حذف تردد]");
                CMS_ChangeTypeTaradod.Text = Utilities.GetTranslate("[اصلاح نوع تردد]");

                CMS_InsertMorakhasi.Text = Utilities.GetTranslate("[ثبت مرخصی روزانه]");
                CMS_Morakhasi_Daily.Text = Utilities.GetTranslate("[گزارش مرخصی روزانه]");
                CMS_GharadadList.Text = Utilities.GetTranslate("[قراردادها]");
                CmsViewGharardadOfThisPerson.Text = Utilities.GetTranslate("[مشاهده قرارداد این شخص]");
                CMS_ShiftList.Text = Utilities.GetTranslate("[شیفت ها]");
                CMS_PersonInfo.Text = Utilities.GetTranslate("[مشخصات شخص]");
                EditManagementToolStripMenuItem.Text = Utilities.GetTranslate("[اصلاحات مدیریتی تردد]");

                // These are the management correction entries, one for each kind of time, such as
                // overtime, shortfall, mission, leave, Friday, the three shift turns, absence and
                // night work.
                CMEK.Text = Utilities.GetTranslate("[اصلاح اضافه کار (مدیریتی)]");
                CMKK.Text = Utilities.GetTranslate("[اصلاح کسر کار (مدیریتی)]");
                CMMission.Text = Utilities.GetTranslate("[اصلاح ماموریت (مدیریتی)]");
                CMVacation.Text = Utilities.GetTranslate("[اصلاح مرخصی (مدیریتی)]");
                CMFriday.Text = Utilities.GetTranslate("[اصلاح جمعه کاری (مدیریتی)]");
                CMSNobatkari1.Text = Utilities.GetTranslate("[اصلاح نوبت کاری صبح (مدیریتی)]");
                CMSNobatkari2.Text = Utilities.GetTranslate("[اصلاح نوبت کاری عصر(مدیریتی)]");
                CMSNobatkari3.Text = Utilities.GetTranslate("[اصلاح نوبت کاری شب (مدیریتی)]");
                CMAbsent.Text = Utilities.GetTranslate("[اصلاح غیبت (مدیریتی)]");
                CMNight.Text = Utilities.GetTranslate("[اصلاح شب کاری (مدیریتی)]");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region ReloadGridAsync

        /// <summary>
        /// Reloads the grid. loadClsTaradodFull set to false re-binds the data already in
        /// ClsTaradodFull without fetching it again. The method returns once the waiter is started,
        /// not when the load finishes.
        /// </summary>
        private async Task ReloadGridAsync(bool loadClsTaradodFull = true)
        {
            try
            {
                // Cancels any earlier reload before making a fresh token, so only the newest
                // request runs.
                _tokenReloadGrid?.Cancel();
                _tokenReloadGrid = new CancellationTokenSource();
                var token = _tokenReloadGrid.Token;


                // Debounce: if three reloads come in within 500 ms, the first two find their
                // tokens cancelled after this delay and return, and only the third loads.
                await Task.Delay(500);
                if (token.IsCancellationRequested || IsDisposed) return;

                // Runs off the UI thread. The contract load comes first because the record load
                // and the grid may need the person's contracts.
                var task = Task.Run(async () =>
                {
                    try
                    {
                        await LoadClsGharardadAsync(_clsPerson.Id, token);
                        var sw = Stopwatch.StartNew();
                        if (loadClsTaradodFull)
                            await LoadClsTarardodFullAsync(token);
                        var loaded = sw.ElapsedMilliseconds;
                        // FillGridAsync logs and rethrows its own errors, so they end up in the
                        // catch below along with cancellation.
                        await FillGridAsync(ClsTaradodFull, token);
                        var filled = sw.ElapsedMilliseconds;
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });

                // The waiter is discarded and not awaited; it shows a checkmark progress display
                // while the task runs.
                _ = new Waiter("در حال پردازش ترددها",
                    this, task, false, EnWaiterType.CheckmarkProgress,
                    null, "ReloadGridAsync");
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        #endregion //ReloadGridAsync

        #region ReleaseLableEvents

        /// <summary>
        /// Detaches the link-click handlers. LblMonth shares LblYear's handler and LblCodeTafsil
        /// shares LblName's, so those are the ones removed.
        /// </summary>
        void ReleaseLableEvents()
        {
            LblYear.LinkClicked -= LblYear_LinkClicked;
            LblName.LinkClicked -= LblName_LinkClicked;
            LblMonth.LinkClicked -= LblYear_LinkClicked;
            LblCodeTafsil.LinkClicked -= LblName_LinkClicked;
        }
        #endregion

        #region SetTooltipLablesAsync
        /// <summary>
        /// موظفی و حضور
        /// </summary>
        private async Task SetTooltipLablesAsync(CancellationToken token)
        {
            try
            {
                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists, and gives up if the form is disposed or the token is cancelled.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                while (!IsHandleCreated);

                // Gives the duty-time and presence labels green tooltips that explain what each
                // total means.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        TimeAttendanceDAL.Utility.Utility.SetTooltip(LblMoazzafi, "[ مدت زمان کارکرد در بازه شیفت]",
                            "[کارکرد موظفی معادل است با]:", "[- ]", DevComponents.DotNetBar.eTooltipColor.Green);
                        TimeAttendanceDAL.Utility.Utility.SetTooltip(LblHozor, "[مدت زمان حضور در محیط کار]",
                            "[کارکرد کل معادل است با]:", "[- ]",
                            DevComponents.DotNetBar.eTooltipColor.Green);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Load Content (Image , Koli tedadi az tarikhha , tafsil va ...)

        #region LoadClsTarardodFullAsync
        /// <summary>
        /// Builds the full attendance model for _date1.._date2 and stores it in ClsTaradodFull.
        /// Every exception is caught here, cancellation included, so on failure ClsTaradodFull
        /// keeps its earlier value and FillGridAsync still runs with it.
        /// </summary>
        private async Task LoadClsTarardodFullAsync(CancellationToken token)
        {
            try
            {
                ClsTaradodFull = await TaradodFull.CreateAsync(ContextGuid, _date1, _date2, _clsPerson, null, true, token);
            }
            catch (Exception ex)
            {
                // An error caused by touching this form after it was disposed is matched by its
                // message and dropped without logging.
                if (ex.Message.Contains("Cannot access a disposed object.\r\n" +
                                        "Object name: 'FrmRptTaradodFull'"))
                    return;
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region FillGridAsync
        /// <summary>
        /// DataBinding
        /// </summary>
        private async Task FillGridAsync(TaradodFull clsTaradodFull, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                // If there is no detail list or no grid, nothing is bound and the later steps are
                // skipped.
                if (clsTaradodFull?.ListTaradodDets == null || DGrid == null) return;

                // Numbers the rows from 1 in list order before binding, so Index shows the
                // original order even after the user sorts.
                var ix = 1;
                foreach (var item in clsTaradodFull.ListTaradodDets)
                    item.Index = ix++;

                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                while (!IsHandleCreated);

                // Binding goes through a sortable binding list so the user can sort by clicking a
                // column header.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;
                        TaradodFullDetViewbindingSource.DataSource = clsTaradodFull.ListTaradodDets.ToSortableBindingList();
                    }
                    catch (TaskCanceledException) { }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));

                // Labels are refreshed after the binding is queued and before the columns are set
                // up. Cancellation thrown from these awaits is rethrown by the catch below.
                await RefreshLblAsync(token);

                await InitGridAsync(token);

                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                while (!IsHandleCreated);

                // Restores the cell that was selected before the reload, but only if that row and
                // column still exist in the rebound grid.
                BeginInvoke(new Action(() =>
                {
                    //در صورت وجود تولتیپ برای افکت نشان دادن مکان ماوس به روی سلول
                    if (lastSelectedrowIndex < DGrid.Rows.Count && lastSelectedCellIndex < DGrid.ColumnCount)
                        DGrid.CurrentCell = DGrid.Rows[lastSelectedrowIndex].Cells[lastSelectedCellIndex];
                }));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region LoadPictureAsync

        /// <summary>
        /// Shows the person's photo stretched to fit. A missing file is silently skipped, and load
        /// errors are logged.
        /// </summary>
        private async Task LoadPictureAsync(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            try
            {
                var img = Image.FromFile(fileName);

                // Unlike the other waits, this loop also ends when the form is disposed; the
                // BeginInvoke that follows would then fail and be logged below.
                while (!IsHandleCreated && !IsDisposed)
                    await Task.Delay(100);

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        PicPerson.SizeMode = PictureBoxSizeMode.StretchImage;
                        PicPerson.Image = img;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region InitGridAsync
        /// <summary>
        /// Each call cancels the colour and tooltip passes left from any earlier call through
        /// _tokenReOrderGrid, even if the reload token is still live. The label tooltips use the
        /// reload token instead.
        /// </summary>
        private async Task InitGridAsync(CancellationToken token)
        {
            try
            {
                token.ThrowIfCancellationRequested();
                _tokenReOrderGrid?.Cancel();
                _tokenReOrderGrid = new CancellationTokenSource();
                var reOrderToken = _tokenReOrderGrid.Token;
                // Columns must be set before colours and tooltips, because both read column
                // visibility and indexes.
                await SetDgridCollumnsAsync(token);
                await Task.WhenAll(
                    SetDgridCellColorsAsync(reOrderToken),
                    SetDgridToolTipsAsync(reOrderToken),
                    SetTooltipLablesAsync(token)
                );
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }
        #endregion

        #region SetDgridToolTipsAsync
        /// <summary>
        /// Blocking UI Thread
        /// </summary>
        private async Task SetDgridToolTipsAsync(CancellationToken token)
        {
            try
            {
                // Waits one second first, so the grid's binding and column setup can settle before
                // tooltips are added.
                await Task.Delay(1000);

                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                while (!IsHandleCreated);

                // The whole loop runs as one UI-thread call, so the UI stays blocked until every
                // row is done.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        for (int i = 0; i < DGrid.Rows.Count; i++)
                        {
                            if (token.IsCancellationRequested || IsDisposed) return;

                            // Reads the item from the binding source's list at the same index as
                            // the grid row, so this relies on the two staying in the same order.
                            var row = (TaradodFullDetView)TaradodFullDetViewbindingSource.List[i];
                            DGrid[DG_ShiftTime.Index, i].ToolTipText +=
                                row.GetShiftToolTip();


                            // Holidays worked on get their status name appended, and official
                            // holidays get the holiday text.
                            if (row.TaradodStatus is StatuseTaradodEnumType.RoozeTatilBeKarShode or
                                StatuseTaradodEnumType.MaskobVaRoozeTatilBeKarShode)
                                DGrid[DG_TaradodStatusName.Index, i].ToolTipText +=
                                    "\r\n" + row.TaradodStatusName;
                            else if (row.TaradodStatus == StatuseTaradodEnumType.TatilRasmi)
                                DGrid[DG_TaradodStatusName.Index, i].ToolTipText +=
                                    "\r\n" + row.TatilRasmiToolTip;

                            DGrid[DG_Dayofweek.Index, i].ToolTipText +=
                                "\r\n" +
                                row.MonasebatToolTip +
                                "\r\nتاریخ میلادی:" + row.DateM.ToShortDateString();


                            // If the day has leave requests, only the last one is shown with its
                            // type and its from and to times; otherwise the presence tooltip is
                            // shown.
                            DGrid[DG_TaradodStatusName.Index, i].ToolTipText +=
                                "\r\n" + (row.PersonLeaves?.Any() == true
                                    ? $"\r\n درخواست {row.PersonLeaves.Last().QuiddityForDisplay} از {row.PersonLeaves.Last().DateFrom:HH:mm} تا {row.PersonLeaves.Last().DateTo:HH:mm}"
                                    : row.GetHozorToolTip());


                            // Each pair of neighbouring in/out cells shares one pair entry. For
                            // example, with DG_V1Time at 10 and the last cell at 13, cells 10 and
                            // 11 use entry 0 and cells 12 and 13 use entry 1, because r goes up
                            // after each odd j.
                            if (DG_V1Time.Visible)
                            {
                                var lastIx = GetLastTardodCellIndex();
                                var index = DG_V1Time.Index;
                                int r = 0;
                                for (int j = 0; index <= lastIx; j++)
                                {
                                    DGrid[index, i].ToolTipText +=
                                        row.CoupleTaradodCurrentDay[r].GetToolTip(token);
                                    if (j % 2 == 1)
                                        r++;
                                    index++;
                                }
                            }

                            // The shortfall cell gets a note about its pink colouring only when
                            // the day has a penalty (JarimeRoz > 0).
                            DGrid[DG_KasreKar.Index, i].ToolTipText +=
                                row.JarimeRoz > 0 ? Utilities.GetTranslate("[در این ستون، سلولهایی که رنگ صورتی اند شامل جریمه نیز هستند]") : "";



                            // Each manual-correction column gets its tooltip only when that row
                            // holds a manual value for it.
                            if (!string.IsNullOrEmpty(row.ManulaEzafeKarTime))
                                DGrid[DG_ManulaEzafeKarTime.Index, i].ToolTipText += row.ManualEzafeKarToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaKasreKarTime))
                                DGrid[DG_ManulaKasreKarTime.Index, i].ToolTipText += row.ManualKasreKarToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaVacationTime))
                                DGrid[DG_ManulaVacationTime.Index, i].ToolTipText += row.ManualVacationToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaMissionTime))
                                DGrid[DG_ManulaMissionTime.Index, i].ToolTipText += row.ManualMissinToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaShiftTime1))
                                DGrid[DG_ManulaShiftTime1.Index, i].ToolTipText += row.ManualShift1ToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaShiftTime2))
                                DGrid[DG_ManulaShiftTime2.Index, i].ToolTipText += row.ManualShift2ToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaShiftTime3))
                                DGrid[DG_ManulaShiftTime3.Index, i].ToolTipText += row.ManualShift3ToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaNightTime))
                                DGrid[DG_ManulaNightTime.Index, i].ToolTipText += row.ManualNightToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaFridayTime))
                                DGrid[DG_ManulaFridayTime.Index, i].ToolTipText += row.ManualFriDayToolTip;
                            if (!string.IsNullOrEmpty(row.ManulaAbsentTime))
                                DGrid[DG_ManulaAbsentTime.Index, i].ToolTipText += row.ManualAbsentToolTip;
                        }
                    }
                    catch (TaskCanceledException) { }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion
        #endregion All Content (Image , Koli tedadi az tarikhha , tafsil va ...)
    }
}
