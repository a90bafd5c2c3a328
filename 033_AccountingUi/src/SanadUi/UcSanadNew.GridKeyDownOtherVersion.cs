/*
 * Handles key presses in the document grid and turns them into toolbar actions, row inserts, quick
 * balancing and account-code lookup. Most shortcuts call PerformClick on a picture button, so that
 * button's click handler does the work and its rules live in one place. Return drives the main
 * entry flow. In the amount columns it adds an empty row once the row has an amount. In the code
 * columns it resolves the typed number to a Moein or Tafsil record, or opens a picker, and stores
 * its Guid on SelectedItem. After the column step, a missing Moein is derived from the Tafsil's
 * group, and a Tedadi Moein prompts for Decimal data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Decimal;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Moein;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using static PacketParser.Utilities;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
        /// <summary>
        /// Because the method is async void, no caller can observe its task. Any exception,
        /// including one thrown after an await, must be caught inside the method, which the outer
        /// try does.
        /// </summary>
        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Every branch reads or writes SelectedItem, so with no selected item the key is
                // ignored entirely and the grid keeps its default handling.
                if (SelectedItem != null)
                {
                    // Captured before any await, so Return adds its new row after the row that was
                    // selected when the key was pressed, even if the selection changes while a
                    // lookup is awaited.
                    int ordinal = SelectedItem?.Ordinal ?? 0;

                    switch (e.KeyCode)
                    {
                        // Right arrow from the Description column or the first Tafsil column jumps
                        // straight to the Moein column on the same row. Setting Handled stops the
                        // grid from also moving one cell. In other columns Right falls through to
                        // the grid's normal navigation.
                        case Keys.Right:
                            if (DGrid.CurrentCell.ColumnIndex == DGDescription.Index)
                            {
                                DGrid.CurrentCell = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index];
                                e.Handled = true;
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil.Index)
                            {
                                DGrid.CurrentCell = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index];
                                e.Handled = true;
                            }
                            break;

                        case Keys.F2:
                            // An empty grid has no CurrentRow, so this check has to come before
                            // IsManualSanad reads CurrentRow.Index.
                            if (DGrid.RowCount <= 0) break;
                            // The description editor opens only for rows IsManualSanad accepts.
                            // For other rows F2 does nothing.
                            if (!IsManualSanad(DGrid.CurrentRow.Index)) break;
                            picDescription.PerformClick();
                            break;

                        case Keys.F7:
                            picSource.PerformClick();
                            break;

                        // Ctrl+C, Ctrl+X and Ctrl+V map to the copy, cut and paste buttons. A
                        // plain C, X or V without Control breaks out and reaches the grid as
                        // ordinary typing.
                        case Keys.C:
                            if (!e.Control) break;
                            picCopy.PerformClick();
                            break;

                        case Keys.X:
                            if (!e.Control) break;
                            picCut.PerformClick();
                            break;

                        case Keys.V:
                            if (!e.Control) break;
                            picPaste.PerformClick();
                            break;

                        // Row deletion goes through the delete button and is limited to rows that
                        // IsManualSanad accepts.
                        case Keys.Delete:
                            if (!IsManualSanad(DGrid.CurrentRow.Index)) break;
                            picDeleteRow.PerformClick();
                            break;

                        case Keys.Insert:
                            // Shift+Insert inserts an empty row directly after the selected one. A
                            // plain Insert uses the add button instead. For example, with the
                            // selected ordinal 3 it calls AddEmpRowAsync(4), waits, then puts the
                            // cursor in the Moein column at grid row index 3.
                            if (e.Shift)
                            {
                                // Focus is given back to the grid first so the later CurrentCell
                                // assignment lands in an active grid.
                                DGrid.Focus();
                                // Re-read here rather than reusing ordinal, so the insert position
                                // reflects SelectedItem after the grid regains focus.
                                int ordinal2 = SelectedItem?.Ordinal ?? 0;
                                await AddEmpRowAsync(ordinal2 + 1);
                                // Random.Next excludes its upper bound, so the pause is between
                                // 100 and 499 ms before the cursor is moved.
                                await Task.Delay(new Random().Next(100, 500));
                                // Guards the indexer: with no rows, DGrid[column, ordinal2] would
                                // have no row to address.
                                if (DGrid.RowCount > 0)
                                {
                                    DGrid.CurrentCell = DGrid[DGCodeMoein.Index, ordinal2];
                                }
                            }
                            else
                            {
                                picAdd.PerformClick();
                            }
                            break;

                        case Keys.Space:
                            // Space shortcuts apply only to rows that IsManualSanad accepts and
                            // whose item has no quantity (Qt of 0 or less).
                            if (!IsManualSanad(DGrid.CurrentRow.Index)) break;
                            if (SelectedItem.Qt > 0) break;

                            // In either amount column, Space fills the row with whatever amount
                            // balances the document. The row's own Debit and Credit are zeroed
                            // before DebitSum and CreditSum are read.
                            if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index ||
                                DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                            {
                                Debit = 0;
                                Credit = 0;
                                // Positive difference means debits exceed credits, so the gap goes
                                // to Credit. For example, DebitSum 1500 and CreditSum 1000 give
                                // 500, so Credit = 500 and Debit = 0. DebitSum 800 and CreditSum
                                // 1000 give -200, so Debit = 200. Equal sums take the else branch
                                // and leave Debit at 0.
                                decimal totalDebit = DebitSum - CreditSum;
                                if (totalDebit > 0)
                                {
                                    Credit = totalDebit;
                                }
                                else
                                {
                                    Debit = -totalDebit;
                                }
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeMoein.Index && DGrid.CurrentCell.RowIndex >= 1)
                            {
                                // Only the cell value is copied here. Whether the Guid is resolved
                                // depends on later editing events, not on this line.
                                DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index].Value = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index - 1].Value;
                                SendKeys.Send("{Tab}");
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil.Index && DGrid.CurrentCell.RowIndex >= 1)
                            {
                                DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index - 1].Value;
                                SendKeys.Send("{Tab}");
                            }
                            break;

                        case Keys.Return:
                            // Marked handled up front so the grid does not apply its own Enter
                            // handling (moving to the next row). Each column branch below decides
                            // where the cursor goes instead.
                            e.Handled = true;
                            // Debit column: if the row already has an amount on either side, Enter
                            // opens a new empty row after it. If both amounts are 0, the cursor
                            // moves to the Credit column. For example, Debit 0 and Credit 0 moves
                            // to Credit, while Debit 250 adds a row after the current ordinal.
                            if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index)
                            {
                                // The cell values are turned into strings and parsed with
                                // ParseToDecimal, so the check does not depend on the cell's
                                // underlying type.
                                if (ParseToDecimal(DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value.ToString()) > 0 ||
                                    ParseToDecimal(DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value.ToString()) > 0)
                                {
                                    await AddEmpRowAsync(ordinal + 1);
                                }
                                else
                                {
                                    DGrid.CurrentCell = DGrid[DGBestankar.Index, DGrid.CurrentRow.Index];
                                }
                                e.Handled = true;
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                            {
                                if (ParseToDecimal(DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value.ToString()) > 0 ||
                                    ParseToDecimal(DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value.ToString()) > 0)
                                {
                                    await AddEmpRowAsync(ordinal + 1);
                                }
                                e.Handled = true;
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeMoein.Index)
                            {
                                object code = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount >= 0)
                                {
                                    // A null cell is treated as code 0 through (code ?? 0). For
                                    // example, typing 1101 over a stored CodeMoein of 1100 forces
                                    // a fresh lookup of 1101.
                                    if (SelectedItem.MoeinGuid == Guid.Empty || ParseToLong((code ?? 0).ToString()) != SelectedItem.CodeMoein)
                                    {
                                        // A positive code is looked up directly. An unknown code
                                        // falls back to the picker. A known code stores its Guid,
                                        // notifies listeners through OnMoeinSelected and tabs to
                                        // the next cell.
                                        if (code != null && ParseToLong(code.ToString()) > 0)
                                        {
                                            MoeinBusiness moeinBusiness = await MoeinBusiness.GetAsync(ContextGuid, ParseToLong(code.ToString()));
                                            if (moeinBusiness == null)
                                            {
                                                await SelectMoeinAsync();
                                            }
                                            else
                                            {
                                                await SelectedItem.SetMoeinGuidAsync(moeinBusiness.Guid);
                                                OnMoeinSelected?.Invoke(moeinBusiness.Guid);
                                                SendKeys.Send("{Tab}");
                                            }
                                        }
                                        else
                                        {
                                            // With no usable code, the picker opens. The cursor
                                            // advances only if the picker actually left a Moein
                                            // Guid on the item, so cancelling keeps the user in
                                            // this cell.
                                            await SelectMoeinAsync();
                                            if (SelectedItem.MoeinGuid != Guid.Empty)
                                            {
                                                SendKeys.Send("{Tab}");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        OnMoeinSelected?.Invoke(SelectedItem.MoeinGuid);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                // Once a Moein column has been confirmed, an empty description is
                                // filled with DfaultDescription so that new rows get a default
                                // text.
                                if (string.IsNullOrEmpty(Description))
                                {
                                    Description = DfaultDescription;
                                }
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil.Index)
                            {
                                object code2 = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount >= 0)
                                {
                                    // The null-conditional on SelectedItem keeps this test
                                    // consistent with the other Tafsil columns. A missing Guid or
                                    // a code different from CodeTafsil triggers resolution.
                                    if ((SelectedItem?.TafsilGuid ?? Guid.Empty) == Guid.Empty || ParseToLong((code2 ?? 0).ToString()) != SelectedItem.CodeTafsil)
                                    {
                                        if (code2 != null && ParseToLong(code2.ToString()) > 0)
                                        {
                                            TafsilBusiness tafsilBusiness = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, ParseToLong(code2.ToString()));
                                            if (tafsilBusiness == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level1);
                                            }
                                            else
                                            {
                                                await SelectedItem.SetTafsilGuidAsync(tafsilBusiness.Guid);
                                                OnTafsilSelected?.Invoke(SelectedItem);
                                            }
                                        }
                                        else
                                        {
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level1);
                                        }
                                    }
                                    else
                                    {
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                else
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                if (string.IsNullOrEmpty(Description))
                                {
                                    Description = DfaultDescription;
                                }
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil2.Index)
                            {
                                object code3 = DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount >= 0)
                                {
                                    if ((SelectedItem?.TafsilGuid2 ?? Guid.Empty) == Guid.Empty || ParseToLong((code3 ?? 0).ToString()) != SelectedItem.CodeTafsil2)
                                    {
                                        if (code3 != null && ParseToLong(code3.ToString()) > 0)
                                        {
                                            TafsilBusiness tafsilBusiness2 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, ParseToLong(code3.ToString()));
                                            if (tafsilBusiness2 == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level2);
                                            }
                                            else
                                            {
                                                await SelectedItem.SetTafsil2GuidAsync(tafsilBusiness2.Guid);
                                                OnTafsilSelected?.Invoke(SelectedItem);
                                            }
                                        }
                                        else
                                        {
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level2);
                                        }
                                    }
                                    else
                                    {
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                else
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                if (string.IsNullOrEmpty(Description))
                                {
                                    Description = DfaultDescription;
                                }
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil3.Index)
                            {
                                object code4 = DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount >= 0)
                                {
                                    if ((SelectedItem?.TafsilGuid3 ?? Guid.Empty) == Guid.Empty || ParseToLong((code4 ?? 0).ToString()) != SelectedItem.CodeTafsil3)
                                    {
                                        if (code4 != null && ParseToLong(code4.ToString()) > 0)
                                        {
                                            TafsilBusiness tafsilBusiness3 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, ParseToLong(code4.ToString()));
                                            if (tafsilBusiness3 == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level3);
                                            }
                                            else
                                            {
                                                await SelectedItem.SetTafsil3GuidAsync(tafsilBusiness3.Guid);
                                                OnTafsilSelected?.Invoke(SelectedItem);
                                            }
                                        }
                                        else
                                        {
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level3);
                                        }
                                    }
                                    else
                                    {
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                else
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                if (string.IsNullOrEmpty(Description))
                                {
                                    Description = DfaultDescription;
                                }
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil4.Index)
                            {
                                object code5 = DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount >= 0)
                                {
                                    if ((SelectedItem?.TafsilGuid4 ?? Guid.Empty) == Guid.Empty || ParseToLong((code5 ?? 0).ToString()) != SelectedItem.CodeTafsil4)
                                    {
                                        if (code5 != null && ParseToLong(code5.ToString()) > 0)
                                        {
                                            TafsilBusiness tafsilBusiness4 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, ParseToLong(code5.ToString()));
                                            if (tafsilBusiness4 == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level4);
                                            }
                                            else
                                            {
                                                await SelectedItem.SetTafsil4GuidAsync(tafsilBusiness4.Guid);
                                                OnTafsilSelected?.Invoke(SelectedItem);
                                            }
                                        }
                                        else
                                        {
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.Level4);
                                        }
                                    }
                                    else
                                    {
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                else
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                if (string.IsNullOrEmpty(Description))
                                {
                                    Description = DfaultDescription;
                                }
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DGDescription.Index)
                            {
                                SendKeys.Send("{Tab}");
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DgOrdinal.Index)
                            {
                                SendKeys.Send("{Tab}");
                            }

                            // Runs after any column branch. A row that has a first Tafsil but no
                            // Moein gets its Moein from the Tafsil's group. A Tafsil Guid that no
                            // longer resolves ends the handler, which also skips the Decimal check
                            // below.
                            if (SelectedItem.MoeinGuid == Guid.Empty && (SelectedItem.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                TafsilBusiness tafsilBusiness5 = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, SelectedItem.TafsilGuid ?? Guid.Empty);
                                if (tafsilBusiness5 == null)
                                {
                                    return;
                                }

                                // Fetches the Moein relations for the Tafsil's group. The number
                                // of relations decides the path: exactly one is applied silently,
                                // several open a chooser limited to this Tafsil, and none opens
                                // the full Kol/Moein picker.
                                var tafsilGroups = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tafsilBusiness5?.TafsilGroupGuid);
                                // When tafsilGroups is null, ?.Count() gives null and the
                                // comparison with 1 is false, so a null result reaches the last
                                // branch.
                                if (tafsilGroups?.Count() == 1)
                                {
                                    // With a single relation, the group's own Moein Guid is stored
                                    // and announced without asking the user.
                                    Guid moeinGuid = await (await TafsilGroupBusiness.GetAsync(ContextGuid, tafsilBusiness5?.TafsilGroupGuid ?? Guid.Empty)).GetMoeinGuidAsync();
                                    await SelectedItem.SetMoeinGuidAsync(moeinGuid);
                                    OnMoeinSelected?.Invoke(moeinGuid);
                                }
                                else if (tafsilGroups != null && tafsilGroups.Any())
                                {
                                    FRMMoein_Main frm = new FRMMoein_Main(ContextGuid, tafsilBusiness5);
                                    this.CheckVisibility();
                                    // Only an OK result changes the item. Cancelling leaves the
                                    // Moein empty.
                                    if (frm.ShowDialog(this) == DialogResult.OK)
                                    {
                                        await SelectedItem.SetMoeinGuidAsync(frm.SelectedGuid);
                                        OnMoeinSelected?.Invoke(frm.SelectedGuid);
                                    }
                                }
                                else if (tafsilGroups == null || tafsilGroups.Count() == 0)
                                {
                                    FRMKolMoein frmKolMoein = new FRMKolMoein(ContextGuid, true, "", false);
                                    if (frmKolMoein.ShowDialog(this) == DialogResult.OK)
                                    {
                                        await SelectedItem.SetMoeinGuidAsync(frmKolMoein.SelectedMoeinGuid);
                                        OnMoeinSelected?.Invoke(frmKolMoein.SelectedMoeinGuid);
                                    }
                                }
                            }

                            // Checked on every Enter, whatever the column. If the item's Moein is
                            // marked Tedadi and no Decimal record is attached yet, the user is
                            // asked for one.
                            MoeinBusiness moeinBusiness2 = await MoeinBusiness.GetAsync(ContextGuid, SelectedItem.MoeinGuid);
                            if (moeinBusiness2 != null && moeinBusiness2.Tedadi && (DecimalGuid ?? Guid.Empty) == Guid.Empty)
                            {
                                FRMDecimalSelect frmDecimal = new FRMDecimalSelect(ContextGuid);
                                this.CheckVisibility();
                                // On OK the chosen description, price, Guid and quantity are
                                // loaded into the row. The source button is then enabled and the
                                // description button disabled, so further edits go through the
                                // Decimal source rather than free text.
                                if (frmDecimal.ShowDialog(this) == DialogResult.OK)
                                {
                                    LoadDecimalData(frmDecimal.FullDesc, frmDecimal.Price, frmDecimal.DecimalGuid, frmDecimal.QT);
                                    picSource.Disable = false;
                                    picDescription.Disable = true;
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message template. The key press ends at
                // whatever step failed, and any earlier changes to SelectedItem stay in place.
                Log.Error(ex, "");
            }
        }
    }
}
