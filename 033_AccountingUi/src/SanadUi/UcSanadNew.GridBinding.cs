/*
 * Keeps the detail grid DGrid bound to Sanad.ListSanad_Det through sanadDetBusinessBindingSource
 * and applies keystrokes to its current cell. Every method queues its work through _scheduler with
 * a token taken from _cts before posting. The queued work checks IsDisposed and that token, mostly
 * just before writing to the grid, so work still queued after the control is disposed or _cts is
 * cancelled changes nothing. BindDetailsGrid does the first binding and button setup, the
 * CurrentChanged handler re-sorts by Ordinal and restores the selected row, RefreshGrid rebinds,
 * and DGrid_KeyPress feeds GridKeyPressAsync. Exceptions inside queued work are logged through
 * Serilog, not rethrown.
 */
using EntityCache.Business;
using FormCustom;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
        /// <summary>
        /// Queues the first binding of the grid and, when initActions is true, the captions and
        /// font of the toolbar pictures; the caller returns before any of it runs.
        /// </summary>
        private void BindDetailsGrid(bool initActions)
        {
            // The token is captured before posting, so a cancellation of _cts between posting and
            // running is still seen by the delegate.
            CancellationToken token = _cts.Token;
            _scheduler.Post(delegate
            {
                try
                {
                    if (initActions)
                    {
                        picPrint.Init(PacketParser.Utilities.GetTranslate("چاپ (Ctrl+P)"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                        picPrint2.Init(PacketParser.Utilities.GetTranslate("چاپ روکش سند"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                        // The note picture is disabled for sanads whose SanadType is اختتامیه and
                        // enabled for every other type.
                        picNote.Enabled = Sanad.SanadType != SanadType.اختتامیه;
                        picNote.Init(PacketParser.Utilities.GetTranslate("افزودن یادداشت"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                        // The editing and navigation pictures are initialised only when SanadSt is
                        // not ثبت; in that state they are left untouched here.
                        if (Sanad.SanadSt != SanadSt.ثبت)
                        {
                            picSave.Init(PacketParser.Utilities.GetTranslate("ذخیره (F5)"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picGardesh.Init(PacketParser.Utilities.GetTranslate("گردش حساب"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picImport.Init(PacketParser.Utilities.GetTranslate("دریافت سند از ..."), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picAdd.Init(PacketParser.Utilities.GetTranslate("افزودن سطر جدید"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picCopy.Init(PacketParser.Utilities.GetTranslate("کپی سطر جاری"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picCut.Init(PacketParser.Utilities.GetTranslate("برش سطر جاری"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picPaste.Init(PacketParser.Utilities.GetTranslate("جایگذاری"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picDeleteRow.Init(PacketParser.Utilities.GetTranslate("حذف سطرجاری"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picDeleteAllRows.Init(PacketParser.Utilities.GetTranslate("حذف همه سطرها"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picSource.Init(PacketParser.Utilities.GetTranslate("منبع سند (F7)"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picRemove.Init(PacketParser.Utilities.GetTranslate("ابطال سند"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picMoveDown.Init(PacketParser.Utilities.GetTranslate("انتقال به پایین"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picMoveUp.Init(PacketParser.Utilities.GetTranslate("انتقال به بالا"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picAuto.Init(PacketParser.Utilities.GetTranslate("اقلام اتومات"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picManual.Init(PacketParser.Utilities.GetTranslate("اقلام غیر اتومات"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picAllArticles.Init(PacketParser.Utilities.GetTranslate("همه اقلام"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picAddSanad.Init(PacketParser.Utilities.GetTranslate("سند جدید"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picDescription.Init(PacketParser.Utilities.GetTranslate("شرح آماده"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picHistory.Init(PacketParser.Utilities.GetTranslate("سابقه سند"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            picAttachment.Init(PacketParser.Utilities.GetTranslate("پیوست سند"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                        }
                    }

                    // Rows are bound in Ordinal order; a null Sanad or null ListSanad_Det leaves
                    // the binding source with a null DataSource.
                    sanadDetBusinessBindingSource.DataSource = Sanad?.ListSanad_Det?.OrderBy((Sanad_DetBusiness q) => q.Ordinal).ToSortableBindingList(token);
                    // Checked after the list is built, because building it takes the token and may
                    // run while the control is being torn down.
                    if (base.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    DGrid.DataSource = sanadDetBusinessBindingSource;
                    // When the bound list yields no rows, AddEmpRowAsync is called with
                    // Sanad.NextOrdinal() so the grid still shows a row; its task is not awaited.
                    if (DGrid.RowCount == 0)
                    {
                        AddEmpRowAsync(Sanad.NextOrdinal());
                    }
                }
                catch (Exception exception)
                {
                    // Any failure in setup or binding is logged with an empty message and
                    // swallowed.
                    Log.Error(exception, "");
                }
            });
        }

        /// <summary>
        /// Rebinds the grid in Ordinal order whenever the current row changes, then puts the cursor
        /// back on the row that was selected, matched by Guid rather than position.
        /// </summary>
        private void sanadDetBusinessBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            CancellationToken token = _cts.Token;
            _scheduler.Post(delegate
            {
                try
                {
                    // Replacing DataSource raises CurrentChanged again, so the handler is detached
                    // first; otherwise each rebind would post this handler once more without end.
                    sanadDetBusinessBindingSource.CurrentChanged -= sanadDetBusinessBindingSource_CurrentChanged;
                    if (!base.IsDisposed && !token.IsCancellationRequested)
                    {
                        // Guid.Empty stands for no selected item and skips the row search below.
                        Guid detailGuid = SelectedItem?.Guid ?? Guid.Empty;
                        // A cancelled token may end the list building with
                        // OperationCanceledException, which the catch below drops without logging.
                        sanadDetBusinessBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(Sanad.ListSanad_Det.OrderBy((Sanad_DetBusiness q) => q.Ordinal), token);
                        if (detailGuid != Guid.Empty)
                        {
                            // Linear scan over the rows; the DgGuid cell is cast straight to Guid,
                            // so a row holding anything else throws and is logged.
                            for (int i = 0; i < DGrid.Rows.Count; i++)
                            {
                                if ((Guid)DGrid[DgGuid.Index, i].Value == detailGuid)
                                {
                                    // Only the row changes; the column the user was in is kept.
                                    DGrid.CurrentCell = DGrid[DGrid.CurrentCell.ColumnIndex, i];
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exception3)
                {
                    Log.Error(exception3, "");
                }
                finally
                {
                    // Re-attached in finally so that cancellation or an error never leaves the
                    // grid without this handler.
                    sanadDetBusinessBindingSource.CurrentChanged += sanadDetBusinessBindingSource_CurrentChanged;
                }
            });
        }

        private void RefreshGrid()
        {
            CancellationToken token = _cts.Token;
            _scheduler.Post(delegate
            {
                try
                {
                    if (!base.IsDisposed && !token.IsCancellationRequested)
                    {
                        // Unlike the other binders, this keeps the list's own order instead of
                        // sorting by Ordinal, and passes no token.
                        sanadDetBusinessBindingSource.DataSource = Sanad?.ListSanad_Det?.ToSortableBindingList();
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            });
        }

        /// <summary>
        /// Applies one typed character to the current cell and returns Task.CompletedTask at once,
        /// so awaiting it does not wait for the edit, which runs later on _scheduler.
        /// </summary>
        public Task GridKeyPressAsync(char ch, string code, CancellationToken token)
        {
            _scheduler.Post(delegate
            {
                if (base.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                try
                {
                    // Backspace deletes the last character itself instead of leaving it to the
                    // grid's editor.
                    if (ch == '\b')
                    {
                        // A null cell, or an empty one, has nothing to delete.
                        if (DGrid.CurrentCell.Value == null || (PacketParser.Utilities.ParseToDecimal(DGrid.CurrentCell.Value.ToString()) == decimal.Zero && DGrid.CurrentCell.Value.ToString().Length == 0))
                        {
                            return;
                        }

                        // Amount columns are trimmed as numbers so their thousands grouping is
                        // rebuilt after the deletion.
                        if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index || DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                        {
                            if (base.IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }

                            string cellText = DGrid.CurrentCell?.Value?.ToString();
                            decimal amount = cellText == null ? decimal.Zero : PacketParser.Utilities.ParseToDecimal(cellText);
                            if (amount > decimal.Zero)
                            {
                                // Drops the last digit of the number's own text: if the cell
                                // parses to 12345, the text "12345" becomes "1234" and is parsed
                                // again; zero and negative amounts are left as they are.
                                amount = PacketParser.Utilities.ParseToDecimal(amount.ToString().Remove(amount.ToString().Length - 1, 1));
                            }

                            if (base.IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }

                            // N0 writes the amount with group separators and no decimals, e.g.
                            // 1,234 where the culture uses commas.
                            DGrid.CurrentCell.Value = amount.ToString("N0");
                        }
                        else
                        {
                            if (base.IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }

                            string text = DGrid.CurrentCell?.Value?.ToString() ?? "";
                            if (text.Length > 0)
                            {
                                // Other columns simply lose their last character; an empty cell
                                // stays empty.
                                text = text.Remove(text.Length - 1, 1);
                            }

                            if (base.IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }

                            DGrid.CurrentCell.Value = text;
                        }

                        // Backspace handling ends here so the branches below never see '\b'.
                        return;
                    }

                    if (base.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    // In the description column every character except Enter and Tab is appended
                    // to the row's current text and assigned to Description, unless _isCopied is
                    // set.
                    if (DGrid.CurrentCell.ColumnIndex == DGDescription.Index && ch != '\r' && ch != '\t' && !_isCopied)
                    {
                        string obj = DGrid[DGDescription.Index, DGrid.CurrentRow.Index].Value?.ToString() ?? "";
                        Description = obj + ch;
                    }
                    else if (ch >= '0' && ch <= '9')
                    {
                        // Digits extend numbers; the amount columns read the live cell value,
                        // other columns use the text captured when the key was pressed.
                        if (base.IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index || DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                        {
                            // Amounts of 10,000,000,000,000 or more accept no further digits,
                            // which caps how long the number can grow.
                            if (PacketParser.Utilities.ParseToDecimal(DGrid.CurrentCell.Value.ToString()) < new decimal(10000000000000L))
                            {
                                // The grouping text from NumberManager is stripped before the
                                // digit is appended: a cell showing 1,234 plus '5' becomes 12345
                                // when that grouping is a comma.
                                DGrid.CurrentCell.Value = PacketParser.Utilities.ParseToDecimal(DGrid.CurrentCell.Value.ToString().Replace(NumberManager.NumberGroupingFormat, "") + ch.ToString());
                            }
                        }
                        else
                        {
                            // code is the cell text read in DGrid_KeyPress, so a cell holding 12
                            // plus '3' becomes 123.
                            DGrid.CurrentCell.Value = PacketParser.Utilities.ParseToDecimal(code + ch.ToString());
                        }

                        // A row carries either a debit or a credit: typing a digit in one column
                        // resets a non-zero amount in the other column of the same row to 0.
                        if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index && DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value != null)
                        {
                            if (base.IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }

                            if (PacketParser.Utilities.ParseToDecimal(DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value.ToString()) != decimal.Zero)
                            {
                                DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value = 0;
                            }
                        }
                        else if (DGrid.CurrentCell.ColumnIndex == DGBestankar.Index && DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value != null)
                        {
                            if (base.IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }

                            if (PacketParser.Utilities.ParseToDecimal(DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value.ToString()) != decimal.Zero)
                            {
                                DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value = 0;
                            }
                        }
                    }
                    else
                    {
                        if (base.IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // In the amount columns these keys act as zero shortcuts on Debit or
                        // Credit; in other columns and for any other character nothing happens.
                        switch (ch)
                        {
                            case '-':
                                if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index)
                                {
                                    // '-' appends three zeros: a debit of 25 becomes 25,000.
                                    Debit = Debit * new decimal(1000);
                                }
                                else if (DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                                {
                                    Credit = Credit * new decimal(1000);
                                }
                                break;
                            case '+':
                                if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index)
                                {
                                    // '+' appends two zeros: 25 becomes 2,500.
                                    Debit = Debit * new decimal(100);
                                }
                                else if (DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                                {
                                    Credit = Credit * new decimal(100);
                                }
                                break;
                            case '*':
                                if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index)
                                {
                                    // '*' appends six zeros: 25 becomes 25,000,000.
                                    Debit = Debit * new decimal(1000000);
                                }
                                else if (DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                                {
                                    Credit = Credit * new decimal(1000000);
                                }
                                break;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Errors such as a null current cell or row end the edit and are only logged.
                    Log.Error(exception, "");
                }
            });
            // Completed immediately; the posted edit may not have run yet.
            return Task.CompletedTask;
        }

        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            string value = DGrid.CurrentCell?.Value?.ToString() ?? "";
            CancellationToken token = _cts.Token;
            // The cell text and token are read here, when the key is pressed, and passed to
            // GridKeyPressAsync, which posts the actual edit through _scheduler in key order.
            _ = GridKeyPressAsync(e.KeyChar, value, token);
        }
    }
}
