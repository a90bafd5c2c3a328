/*
 * Handles key presses, row deletion and drill-down reports on the DGrid rows of UcSanadNew. A key
 * press first makes sure a row is selected. It then starts a debounced background balance check,
 * so that only the last keystroke before a three-second pause can send a balance summary request
 * through the client hub. Deletion applies only to rows for which IsManualSanad returns true, and
 * the user must confirm it before the selected item is disposed. The drill-down opens a report
 * form chosen by the code column that holds the current cell. All three methods read DGrid's
 * current cell and SelectedItem, and they log failures through Serilog instead of passing them to
 * the caller.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.cfgGeneral;
using AccountingUi.AccUi.Sanad;
using AccountingUi.Hesab;
using AccountingUi.Report;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.SanadUi.DataSets;
using AccUi.ToolTip;
using BackUpDLL;
using BehComponents;
using BehComponents.Class;
using BehComponents.DataGridViewX;
using CalcV6;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using FormCustom;
using Calbevan.Framework.Utilities;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Softgroup.NetCalculator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;



namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {

        #region DataGrid Events

        /// <summary>
        /// Declared async void because it is an event handler, so the outer catch is the only place
        /// its exceptions are handled.
        /// </summary>
        private async void DataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Typing on a grid with no selected row first adds an empty row at the voucher's
                // next ordinal, so that the checks below have an item to work with.
                if (SelectedItem == null)
                {
                    await AddEmpRowAsync(Sanad.NextOrdinal());
                }


                if (SelectedItem is not null)
                    if (SelectedItem.AsType == Document.Sanad)
                    {
                        // Rows with a DecimalGuid skip the balance check while typing in the
                        // debit, credit or description column; every other case goes on to the
                        // check.
                        if ((SelectedItem?.DecimalGuid ?? Guid.Empty) != Guid.Empty &&
                            (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index ||
                            DGrid.CurrentCell.ColumnIndex == DGBestankar.Index ||
                            DGrid.CurrentCell.ColumnIndex == DGDescription.Index))
                        {
                        }
                        else
                        {
                            try
                            {
                                DataGridViewCell dataGridView = DGrid.CurrentCell;
                                // Replacing a null cell value with an empty string lets the
                                // ToString call below run on a cell that has not been filled yet.
                                if (dataGridView.Value == null)
                                {
                                    string value = "";
                                    dataGridView.Value = value;
                                }

                                // Grouping separators are stripped so that the check gets the bare
                                // digits. For example, if the separator were a comma, "1,250,000"
                                // would become "1250000". The value is read here on the UI thread
                                // and captured, so the background task never touches the grid.
                                string value2 = DGrid.CurrentCell.Value.ToString().Replace(NumberManager.NumberGroupingFormat, "");
                                // Cancelling the previous token makes the pending background
                                // task's Task.Delay throw, which gives a debounce: only the last
                                // keystroke that is followed by three quiet seconds reaches the
                                // balance check.
                                _keyPressToken?.Cancel();
                                // The 60000 ms timeout is far longer than the 3000 ms delay, so it
                                // does not cut the wait short. It only bounds the lifetime of a
                                // token that is never cancelled.
                                _keyPressToken = new CancellationTokenSource(60000);
                                CancellationToken token = _keyPressToken.Token;

                                // The task is fire-and-forget, so it does not block typing. Any
                                // exception it raises, including the cancellation raised when
                                // another key is pressed, is caught and logged inside the task.
                                _ = Task.Run(async () =>
                                {
                                    try
                                    {
                                        await Task.Delay(3000, token);
                                        // A request is sent only when CheckAvaliableBalance
                                        // accepts the snapshot value. .Result blocks this
                                        // thread-pool thread until Send completes, not the UI
                                        // thread.
                                        if (CheckAvaliableBalance(value2))
                                        {
                                            string result = "";
                                            result = Context.ClientHub.PackageFactory.Create(new TormeviaBalanceSummeryDTo { }).Build()
                                     .Send().Result;
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        Serilog.Log.Error(exception, "");
                                    }
                                });


                            }
                            catch (Exception ex)
                            {
                                Serilog.Log.Error(ex, "");
                            }
                        }
                    }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        #endregion

        /// <summary>
        /// Any exception is collected into res, and the finally block turns it into an error
        /// dialog. The caller therefore never sees an exception from this method.
        /// </summary>
        private async Task DeleteRowAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Focus();
                if (SelectedItem == null)
                {
                    return;
                }

                // Rows for which IsManualSanad returns false on the current row index are left
                // untouched, with no message shown.
                if (!IsManualSanad(DGrid.CurrentRow.Index))
                {
                    return;
                }

                // The confirmation prompt defaults to the second button (No) and is right-aligned.
                // The user must choose Yes explicitly before anything is removed.
                if (MessageBox.Show(
                        PacketParser.Utilities.GetTranslate("مایل به حذف سطر جاری هستید ؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Error,MessageBoxDefaultButton.Button2,MessageBoxOptions.RightAlign) ==
                    DialogResult.Yes)
                {
                    // Removal is delegated to the item's own Dispose, which receives Sysstem.
                    SelectedItem?.Dispose(Sysstem);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Since res is only filled in the catch block, the error dialog appears only when
                // an exception occurred above.
                if (res.HasError)
                {
                    string receiveError = await res.GetErrorMessageAsync();
                    this.ShowError(receiveError, "خطا");
                }
            }
        }
        /// <summary>
        /// Each branch checks one code column, acts on it, and returns, so at most one report
        /// opens. A column other than these five, or an empty Guid in the matching column, does
        /// nothing.
        /// </summary>
        private async Task GetGardeshAsync()
        {
            try
            {
                DGrid.Focus();

                // The Moein column opens FRMFilterMoein without a modal wait. CheckVisibility is
                // called with this method's name before every Show or ShowDialog in the method.
                if (DGrid.CurrentCell.ColumnIndex == DGCodeMoein.Index)
                {
                    Guid id = SelectedItem?.MoeinGuid ?? Guid.Empty;
                    if (id != Guid.Empty)
                    {
                        var frm = new FRMFilterMoein(ContextGuid, id, Access);

                        this.CheckVisibility("GetGardeshAsync");
                        frm.Show(this);
                    }

                    return;
                }

                if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil.Index)
                {
                    Guid id = SelectedItem?.TafsilGuid ?? Guid.Empty;
                    if (id != Guid.Empty)
                    {
                        // The account rows for the tafsil Guid decide which form opens.
                        IEnumerable<AccountTableViewModel> res =
                            await AccountBusiness.GetAllAsync(ContextGuid, id, false, true, "");
                        // More than one row opens frmMoeinTafsil without a modal wait. One row, no
                        // rows, or a null result (null > 1 is false) falls through to the
                        // single-tafsil report.
                        if (res?.Count() > 1)
                        {
                            // The range from fifty years before to fifty years after the current
                            // time serves as an unbounded date window for the report.
                            var frm = new frmMoeinTafsil(ContextGuid, id, false, Access,
                                DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50));

                            this.CheckVisibility("GetGardeshAsync");
                            frm.Show(this);
                        }
                        else
                        {
                            // The tafsil entity is loaded first so that FRMRPTGardeshPerson
                            // receives an object instead of a Guid. That form is shown modally,
                            // unlike the other two forms.
                            TafsilBusiness tf1 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, id, "");

                            var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tf1, DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50), true);
                            this.CheckVisibility("GetGardeshAsync");
                            frm.ShowDialog(this);
                        }
                    }

                    return;
                }

                // TafsilGuid2 follows the same flow as the first tafsil column: count the account
                // rows, then open either frmMoeinTafsil or FRMRPTGardeshPerson.
                if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil2.Index)
                {
                    Guid id = SelectedItem?.TafsilGuid2 ?? Guid.Empty;
                    if (id != Guid.Empty)
                    {
                        IEnumerable<AccountTableViewModel> res =
                            await AccountBusiness.GetAllAsync(ContextGuid, id, false, true, "");
                        if (res?.Count() > 1)
                        {
                            var frm = new frmMoeinTafsil(ContextGuid, id, false, Access,
                                DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50));

                            this.CheckVisibility("GetGardeshAsync");
                            frm.Show(this);
                        }
                        else
                        {
                            TafsilBusiness tf1 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, id, "");

                            var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tf1, DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50), true);
                            this.CheckVisibility("GetGardeshAsync");
                            frm.ShowDialog(this);
                        }
                    }

                    return;
                }

                if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil3.Index)
                {
                    Guid id = SelectedItem?.TafsilGuid3 ?? Guid.Empty;
                    if (id != Guid.Empty)
                    {
                        IEnumerable<AccountTableViewModel> res =
                            await AccountBusiness.GetAllAsync(ContextGuid, id, false, true, "");
                        if (res?.Count() > 1)
                        {
                            var frm = new frmMoeinTafsil(ContextGuid, id, false, Access,
                                DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50));

                            this.CheckVisibility("GetGardeshAsync");
                            frm.Show(this);
                        }
                        else
                        {
                            TafsilBusiness tf1 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, id, "");

                            var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tf1, DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50), true);
                            this.CheckVisibility("GetGardeshAsync");
                            frm.ShowDialog(this);
                        }
                    }

                    return;
                }

                // The fourth tafsil column is the last branch, so it needs no return statement.
                if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil4.Index)
                {
                    Guid id = SelectedItem?.TafsilGuid4 ?? Guid.Empty;
                    if (id != Guid.Empty)
                    {
                        IEnumerable<AccountTableViewModel> res =
                            await AccountBusiness.GetAllAsync(ContextGuid, id, false, true, "");
                        if (res?.Count() > 1)
                        {
                            var frm = new frmMoeinTafsil(ContextGuid, id, false, Access,
                                DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50));

                            this.CheckVisibility("GetGardeshAsync");
                            frm.Show(this);
                        }
                        else
                        {
                            TafsilBusiness tf1 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, id, "");
                            var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tf1, DateTime.Now.AddYears(-50),
                                DateTime.Now.AddYears(50), true);
                            this.CheckVisibility("GetGardeshAsync");
                            frm.ShowDialog(this);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures from the data calls or from form construction are only logged, and no
                // message is shown to the user.
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
