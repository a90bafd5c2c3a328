/*
 * Supplies the attendance report form's text setup, status counting, grid event wiring, search,
 * double-click handling and teardown. InitCmsItems reads each translated caption first, then waits
 * for the window handle and marshals all assignments onto the UI thread in one Invoke.
 * SetStatusCountAsync and the search and sort handlers do their work asynchronously. Each cancels
 * earlier work through _loadDataToken or _loadGridToken, the same sources Dispose cancels and
 * disposes. Double-clicking a time cell opens an edit dialog for that entry and/or exit record and
 * reloads the report on OK. Double-clicking a cell left of the time columns opens the
 * single-person full report instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using PacketParser.EventArgs;
using PacketParser.EventArgs.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDevices;
using TimeAttendanceUI.Forms.Taradod;

namespace TimeAttendanceUI.Forms.Reports
{
    using Utilities = PacketParser.Utilities;
    /// <summary>
    ///     گزارش کلیه پرسنلی که کارت زده اند
    /// </summary>
    public partial class FrmRptTaradodFullAll : BaseForm
    {
        /// <summary>
        /// Awaits the status lookup of every row in _clsTaradodFullForDisplay.ListTaradodDets
        /// concurrently, appends the results to TaradodStatus, then writes
        /// TaradodStatus.ListToString() into LblCountStatus on the UI thread.
        /// </summary>
        private async Task SetStatusCountAsync(CancellationToken token)
        {
            try
            {
                // Task.WhenAll returns results in the same order as ListTaradodDets, whatever
                // order the lookups finish in, so TaradodStatus gains one entry per row in row
                // order; a faulted lookup lands in the outer catch.
                TaradodStatus.AddRange(await Task.WhenAll(_clsTaradodFullForDisplay.ListTaradodDets.Select(p => p.GetStatuseTaradodAsync(token))));
                // BeginInvoke needs a window handle, so this polls every 100 ms until the form has
                // one, and stops early if the form is disposed in the meantime.
                while (!IsHandleCreated && !IsDisposed)
                    await Task.Delay(100);
                if (IsDisposed) return;
                // BeginInvoke queues the label update without waiting for it, so the form may be
                // disposed before it runs; the inner IsDisposed check covers that case.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed)
                            return;
                        LblCountStatus.Text = TaradodStatus.ListToString();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reads every translated caption before touching any control, then applies them all in one
        /// UI-thread call so the menu and title change together.
        /// </summary>
        private void InitCmsItems()
        {
            try
            {
                var deleteAttendance = Utilities.GetTranslate("[حذف تردد]");
                var changeTypeTaradod = Utilities.GetTranslate("[اصلاح نوع تردد]");
                var insertMorakhasi = Utilities.GetTranslate("[ثبت مرخصی روزانه]");
                var morakhasi_Daily = Utilities.GetTranslate("[گزارش مرخصی روزانه]");
                var gharadadList = Utilities.GetTranslate("[قراردادها]");
                var shiftList = Utilities.GetTranslate("[شیفت ها]");
                var personInfo = Utilities.GetTranslate("[مشخصات شخص]");
                var editManagementToolStripMenuItem = Utilities.GetTranslate("[اصلاحات مدیریتی تردد]");
                var cMEK = Utilities.GetTranslate("[اصلاح اضافه کار (مدیریتی)]");
                var cMKK = Utilities.GetTranslate("[اصلاح کسر کار (مدیریتی)]");
                var cMMission = Utilities.GetTranslate("[اصلاح ماموریت (مدیریتی)]");
                var cMVacation = Utilities.GetTranslate("[اصلاح مرخصی (مدیریتی)]");
                var toolStripSeparator5 = Utilities.GetTranslate("toolStripSeparator5");
                var cMFriday = Utilities.GetTranslate("[اصلاح جمعه کاری (مدیریتی)]");
                var cMSNobatkari1 = Utilities.GetTranslate("[اصلاح نوبت کاری صبح (مدیریتی)]");
                var cMSNobatkari2 = Utilities.GetTranslate("[اصلاح نوبت کاری عصر(مدیریتی)]");
                var cMSNobatkari3 = Utilities.GetTranslate("[اصلاح نوبت کاری شب (مدیریتی)]");
                var cMAbsent = Utilities.GetTranslate("[اصلاح غیبت (مدیریتی)]");
                var cMNight = Utilities.GetTranslate("[اصلاح شب کاری (مدیریتی)]");
                var cmsSelectAll = Utilities.GetTranslate("[انتخاب همه]");
                var cmsUnSelectAll = Utilities.GetTranslate("[پاک کردن همه]");
                var cmsReverseSelected = Utilities.GetTranslate("[معکوس کردن انتخاب ها]");
                var cmsGroupEdit = Utilities.GetTranslate("[افزودن گروهی تردد]");
                var text = Utilities.GetTranslate("[گزارش وضعیت کلیه پرسنل]");
                var toolStripMenuItem = Utilities.GetTranslate("[انتخاب]");

                while (!IsHandleCreated && !IsDisposed)
                    Task.Delay(100);
                if (IsDisposed) return;
                // Invoke runs the assignments synchronously on the UI thread, so this method
                // returns only after every caption is set, unlike the queued BeginInvoke in
                // SetStatusCountAsync.
                Invoke(new Action(() =>
                {
                    try
                    {
                        CMS_DeleteAttendance.Text = deleteAttendance;
                        CMS_ChangeTypeTaradod.Text = changeTypeTaradod;
                        CMS_InsertMorakhasi.Text = insertMorakhasi;
                        CMS_Morakhasi_Daily.Text = morakhasi_Daily;
                        CMS_GharadadList.Text = gharadadList;
                        CMS_ShiftList.Text = shiftList;
                        CMS_PersonInfo.Text = personInfo;
                        EditManagementToolStripMenuItem.Text = editManagementToolStripMenuItem;
                        CMEK.Text = cMEK;
                        CMKK.Text = cMKK;
                        CMMission.Text = cMMission;
                        CMVacation.Text = cMVacation;
                        this.toolStripSeparator5.Name = toolStripSeparator5;
                        CMFriday.Text = cMFriday;
                        CMSNobatkari1.Text = cMSNobatkari1;
                        CMSNobatkari2.Text = cMSNobatkari2;
                        CMSNobatkari3.Text = cMSNobatkari3;
                        CMAbsent.Text = cMAbsent;
                        CMNight.Text = cMNight;
                        CmsSelectAll.Text = cmsSelectAll;
                        CmsUnSelectAll.Text = cmsUnSelectAll;
                        CmsReverseSelected.Text = cmsReverseSelected;
                        CmsGroupEdit.Text = cmsGroupEdit;
                        // Text here is the form's own title bar caption, not a menu item.
                        Text = text;
                        انتخابToolStripMenuItem.Text = toolStripMenuItem;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }

                    return;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// True detaches the grid's KeyDown, RowEnter, RowLeave and CellMouseDown handlers and
        /// false attaches them again. Calls should come in true/false pairs, because two false
        /// calls attach each handler twice and it then fires twice per event.
        /// </summary>
        private  void ReleaseEvent(bool state)
        {
            try
            {
                if (state)
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // when their target and method match; removing a handler that is not attached
                    // does nothing.
                    DGrid.KeyDown -= new KeyEventHandler(DGrid_KeyDown);
                    DGrid.RowEnter -= new DataGridViewCellEventHandler(DGrid_RowEnter);
                    DGrid.RowLeave -= new DataGridViewCellEventHandler(DGrid_RowLeave);
                    DGrid.CellMouseDown -= new DataGridViewCellMouseEventHandler(DGrid_CellMouseDown);
                    return;
                }

                DGrid.KeyDown += new KeyEventHandler(DGrid_KeyDown);
                DGrid.RowEnter += new DataGridViewCellEventHandler(DGrid_RowEnter);
                DGrid.RowLeave += new DataGridViewCellEventHandler(DGrid_RowLeave);
                DGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(DGrid_CellMouseDown);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // _isDisposed makes a second Dispose call return at once, so the tokens are not
                // cancelled again after being disposed and nulled.
                if (_isDisposed) return;
                _isDisposed = true;
                DGrid.RowEnter -= new DataGridViewCellEventHandler(DGrid_RowEnter);

                // Cancelling first lets a pending search, coloring or tooltip pass see the request
                // and stop; the source is then disposed and set to null so later null-conditional
                // calls skip it.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _loadGridToken?.Cancel();
                _loadGridToken?.Dispose();
                _loadGridToken = null;
                // Detaching OnProcced and OnSummeryUpdate stops _clsTaradodFull from calling back
                // into this form after teardown.
                if (_clsTaradodFull != null)
                {
                    _clsTaradodFull.OnProcced -= new Func<object, PercenteCompletedEventArgs, Task>(_cls_OnProcced);
                    _clsTaradodFull.OnSummeryUpdate -= new Func<object, AttendanceReportSummeryEventArgs, Task>(_cls_OnSummeryUpdate);
                }

                _clsTaradodFull = null;
                _clsTaradodFullForDisplay = null;
                _clsColor = null;
                _personIDs = null;
                _statuseTaradod = null;
                _dGridBackColors = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Debounces typing: each keystroke cancels the previous token and waits 100 ms, and the
        /// search runs only if no newer keystroke arrived. For example, typing "a" then "b" 60 ms
        /// apart cancels the "a" wait, so only one FillDataAsync runs, with "ab".
        /// </summary>
        private async void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                await Task.Delay(100);
                if (token.IsCancellationRequested)
                    return;
                // The text is read after the delay so the search uses the box's current trimmed
                // content, not the text at the time of the keystroke.
                SearchString = TxtSearch.Text.Trim();
                await FillDataAsync(token);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sorting reorders the rows, so the row colors and tooltips are redone in the new order. A
        /// new sort cancels a pass still running through _loadGridToken, and tooltips are set only
        /// after coloring finishes.
        /// </summary>
        private async void DGrid_Sorted(object sender, EventArgs e)
        {
            try
            {
                _loadGridToken?.Cancel();
                _loadGridToken = new CancellationTokenSource();
                var token = _loadGridToken.Token;
                await SetDgridCellColorsAsync(token);
                await SetDgridToolTipsAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void DGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The sixteen columns from DG_V1Time to DG_K8Time are eight entry/exit pairs. An
                // even offset picks Vtaradod of pair offset/2 and an odd offset picks Ktaradod.
                // For example, offset 5 maps to CoupleTaradodCurrentDay[2].Ktaradod.
                if (e.ColumnIndex >= DG_V1Time.Index && e.ColumnIndex <= DG_K8Time.Index)
                {
                    LogOnPersonel deli = null;
                    switch (e.ColumnIndex - DG_V1Time.Index)
                    {
                        case 0:
                            deli = SelectedRow.CoupleTaradodCurrentDay[0].Vtaradod;
                            break;
                        case 1:
                            deli = SelectedRow.CoupleTaradodCurrentDay[0].Ktaradod;
                            break;
                        case 2:
                            deli = SelectedRow.CoupleTaradodCurrentDay[1].Vtaradod;
                            break;
                        case 3:
                            deli = SelectedRow.CoupleTaradodCurrentDay[1].Ktaradod;
                            break;
                        case 4:
                            deli = SelectedRow.CoupleTaradodCurrentDay[2].Vtaradod;
                            break;
                        case 5:
                            deli = SelectedRow.CoupleTaradodCurrentDay[2].Ktaradod;
                            break;
                        case 6:
                            deli = SelectedRow.CoupleTaradodCurrentDay[3].Vtaradod;
                            break;
                        case 7:
                            deli = SelectedRow.CoupleTaradodCurrentDay[3].Ktaradod;
                            break;
                        case 8:
                            deli = SelectedRow.CoupleTaradodCurrentDay[4].Vtaradod;
                            break;
                        case 9:
                            deli = SelectedRow.CoupleTaradodCurrentDay[4].Ktaradod;
                            break;
                        case 10:
                            deli = SelectedRow.CoupleTaradodCurrentDay[5].Vtaradod;
                            break;
                        case 11:
                            deli = SelectedRow.CoupleTaradodCurrentDay[5].Ktaradod;
                            break;
                        case 12:
                            deli = SelectedRow.CoupleTaradodCurrentDay[6].Vtaradod;
                            break;
                        case 13:
                            deli = SelectedRow.CoupleTaradodCurrentDay[6].Ktaradod;
                            break;
                        case 14:
                            deli = SelectedRow.CoupleTaradodCurrentDay[7].Vtaradod;
                            break;
                        case 15:
                            deli = SelectedRow.CoupleTaradodCurrentDay[7].Ktaradod;
                            break;
                    }

                    // A null record means no entry was found for that cell, so nothing opens.
                    if (deli != null)
                    {
                        // The record is stamped with the selected row's person id before
                        // FRMEditTaradod receives it.
                        deli.PersonId = SelectedRow.PersonInfo.Id;
                        var frm = new FRMEditTaradod(ContextGuid, deli);
                        frm.ShowDialog(this);
                        // The report is reloaded only when the dialog closes with OK, so cancelled
                        // edits cause no refresh.
                        if (frm.DialogResult == DialogResult.OK)
                            LoadData();
                    }

                    return;
                }

                // Only columns left of the time block open the per-person report, using the form's
                // DateM1 to DateM2 range; double-clicking a column right of DG_K8Time does
                // nothing.
                if (e.ColumnIndex < DG_V1Time.Index)
                {
                    if (SelectedRow == null) return;
                    var frm = new FrmRptTaradodFull(ContextGuid, _font, DateM1, DateM2, PersonId, _date);
                    await frm.ShowAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
