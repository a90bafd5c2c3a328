/*
 * Handles keystrokes in the entry grid of UcSanadNew, turning each key into navigation, a toolbar
 * button click, a balancing amount, or a lookup that binds account codes to the selected row.
 * DGrid_KeyDown is the single entry point: it switches on the key, and most shortcuts simply call
 * PerformClick on a picture-box button so they share that button's logic. The Enter branch does
 * the real work. It resolves the Moein code or one of four Tafsil codes typed in the current cell
 * through MoeinBusiness and TafsilBusiness, or opens a selection dialog. It then fills in a
 * missing Moein from the row's Tafsil group and asks for Decimal data when the Moein is Tedadi.
 * Every step reads and writes the shared SelectedItem and raises OnMoeinSelected or
 * OnTafsilSelected so other parts of the control can react.
 */
using AccountingUi.Decimal;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Moein;
using AccountingUi.SanadUi.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting.IntelligenceFiches;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
        #region .getters cell
        /// <summary>
        /// Async void so it can await lookups and dialogs inside a WinForms event; the grid
        /// receives the handler's result at the first await, so anything set on e after that point
        /// arrives too late to affect default key processing.
        /// </summary>
        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // With no selected row there is nothing to act on, so every key falls through to
                // the grid's default behaviour.
                if (SelectedItem == null)
                    return;

                // Captured once, before any await, so the Enter branch inserts new rows relative
                // to the row that was current when the key was pressed, even if selection changes
                // during a lookup.
                int Ordinal = SelectedItem?.Ordinal ?? 0;

                switch (e.KeyCode)
                {
                    #region RightCell Keydown
                    // Right arrow from the Description or first Tafsil column jumps straight to
                    // the Moein column of the same row instead of moving one cell.
                    case Keys.Right:
                        {
                            // Setting Handled suppresses the grid's own one-cell move, so only the
                            // jump takes effect.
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
                        }
                    #endregion
                    #region F2Cell Keydown
                    // F2 opens the description button only for rows that IsManualSanad accepts,
                    // and only when the grid has rows, so CurrentRow is not read on an empty grid.
                    case Keys.F2:
                        {
                            if (DGrid.RowCount > 0 && IsManualSanad(DGrid.CurrentRow.Index))
                            {
                                picDescription.PerformClick();
                            }
                            break;
                        }
                    #endregion
                    #region F7Cell Keydown
                    // F7 always clicks picSource; whether that does anything depends on the
                    // button's Enabled state, which the Decimal step at the end of the Enter
                    // branch turns on.
                    case Keys.F7:
                        {
                            picSource.PerformClick();
                            break;
                        }
                    #endregion
                    #region CtrlCCell Keydown
                    // Ctrl+C, Ctrl+X and Ctrl+V map to the copy, cut and paste buttons; the plain
                    // letters without Ctrl reach the grid unchanged.
                    case Keys.C:
                        {
                            if (e.Control)
                            {
                                picCopy.PerformClick();
                            }
                            break;
                        }
                    #endregion
                    #region CtrlXCell Keydown
                    case Keys.X:
                        {
                            if (e.Control)
                            {
                                picCut.PerformClick();
                            }
                            break;
                        }
                    #endregion
                    #region CtrlVCell Keydown
                    case Keys.V:
                        {
                            if (e.Control)
                            {
                                picPaste.PerformClick();
                            }
                            break;
                        }
                    #endregion
                    #region DeleteCell Keydown
                    // Delete removes the row through picDeleteRow, but only for rows IsManualSanad
                    // accepts.
                    case Keys.Delete:
                        {
                            // In the Description column Delete is left to the grid, so the key
                            // does not delete the whole row there.
                            if (IsManualSanad(DGrid.CurrentRow.Index) && DGrid.CurrentCell.ColumnIndex != DGDescription.Index)
                            {
                                picDeleteRow.PerformClick();
                            }
                            break;
                        }
                    #endregion
                    #region Insetr Keydown
                    // Shift+Insert inserts an empty row directly; plain Insert goes through the
                    // picAdd button instead.
                    case Keys.Insert:
                        {
                            if (e.Shift)
                            {
                                DGrid.Focus();
                                // Inserts after the selected row's Ordinal; for Ordinal 3 the new
                                // row gets Ordinal 4.
                                int index = SelectedItem?.Ordinal ?? 0;
                                await AddEmpRowAsync(index + 1);
                                // Waits a random 100 to 499 milliseconds (the upper bound of
                                // Random.Next is exclusive) before moving the current cell.
                                await Task.Delay(new Random().Next(100, 500));
                                if (DGrid.RowCount > 0)
                                {
                                    // Moves to the Moein column of the row whose index equals the
                                    // old Ordinal value; with Ordinal 3 that is row index 3.
                                    DGrid.CurrentCell = DGrid[DGCodeMoein.Index, index];
                                }
                            }
                            else
                            {
                                picAdd.PerformClick();
                            }
                            break;
                        }
                    #endregion
                    #region SpaceCell Keydown
                    // Space acts only on rows IsManualSanad accepts; on other rows it reaches the
                    // grid as normal.
                    case Keys.Space:
                        {
                            if (IsManualSanad(DGrid.CurrentRow.Index))
                            {
                                // A row with a positive Qt keeps its amounts, so Space does
                                // nothing on it.
                                if (SelectedItem.Qt > 0)
                                {
                                    return;
                                }
                                else if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index ||
                                         DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                                {
                                    // On either amount column, Space fills the row with whatever
                                    // balances the totals. Both sides are cleared first so the row
                                    // never holds a debit and a credit at the same time.
                                    Debit = 0;
                                    Credit = 0;
                                    // The sums are read after Debit and Credit are zeroed. With
                                    // DebitSum 1500 and CreditSum 1000, dif is 500 and Credit
                                    // becomes 500; with DebitSum 800 and CreditSum 1200, dif is
                                    // -400 and Debit becomes 400.
                                    decimal dif = DebitSum - CreditSum;
                                    // When dif is exactly 0, the else branch sets Debit to 0, so
                                    // the row keeps no amount.
                                    if (dif > 0)
                                    {
                                        Credit = dif;
                                    }
                                    else
                                    {
                                        Debit = -dif;
                                    }
                                }
                                else if (DGrid.CurrentCell.ColumnIndex == DGCodeMoein.Index && DGrid.CurrentCell.RowIndex >= 1)
                                {
                                    // On the Moein column of any row but the first, Space copies
                                    // the code from the row above. For example, row 2 takes row
                                    // 1's Moein. Tab then moves on so the copied code is committed
                                    // like a typed one.
                                    DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index].Value = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index - 1].Value;
                                    SendKeys.Send("{Tab}");
                                }
                                else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil.Index && DGrid.CurrentCell.RowIndex >= 1)
                                {
                                    // Same copy-from-above rule for the first Tafsil column; row 0
                                    // is excluded by the RowIndex >= 1 check above, so no negative
                                    // index is read.
                                    DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index - 1].Value;
                                    SendKeys.Send("{Tab}");
                                }
                            }

                            break;
                        }
                    #endregion
                    #region enterKeyCell Keydown
                    // Enter commits the current cell's meaning according to its column, then runs
                    // the shared Moein and Decimal checks below for every column.
                    case Keys.Return:
                        {
                            // Set before any await so the grid's default Enter move is suppressed
                            // regardless of which column branch runs.
                            e.Handled = true;
                            // Enter on the debit column adds a new row when either amount is
                            // already positive; with both at zero it moves to the credit column so
                            // the user can enter the other side.
                            if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index)
                            {
                                // Cell values are parsed as text with ParseToDecimal, so both
                                // columns are compared as numbers rather than as objects.
                                if (DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value.ToString().ParseToDecimal() > 0 ||
                                    DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value.ToString().ParseToDecimal() > 0)
                                {
                                    await AddEmpRowAsync(Ordinal + 1);
                                }
                                else
                                {
                                    DGrid.CurrentCell = DGrid[DGBestankar.Index, DGrid.CurrentRow.Index];
                                }
                                e.Handled = true;
                            }
                            #region BestankarCell Keydown
                            else if (DGrid.CurrentCell.ColumnIndex == DGBestankar.Index)
                            {
                                // Enter on the credit column adds a row only when the row carries
                                // an amount; with both amounts at zero the cursor stays put.
                                if (DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value.ToString().ParseToDecimal() > 0 ||
                                    DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value.ToString().ParseToDecimal() > 0)
                                {
                                    await AddEmpRowAsync(Ordinal + 1);
                                }

                                e.Handled = true;
                            }
                            #endregion
                            #region codeMoeinCell Keydown
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeMoein.Index)
                            {
                                // The raw cell value is compared with SelectedItem.CodeMoein to
                                // tell a newly typed code from one already bound to the row.
                                object objMoein = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount >= 0)
                                {
                                    // A lookup is needed when the row has no Moein yet or the
                                    // typed code differs from the bound one. Null is treated as 0,
                                    // so clearing the cell of a bound row counts as a change.
                                    if (SelectedItem.MoeinGuid == Guid.Empty || (objMoein ?? 0).ToString().ParseToLong() != SelectedItem.CodeMoein)
                                    {
                                        // A positive code is looked up directly; empty, zero or
                                        // unparsable input goes to the selection dialog instead.
                                        if (objMoein is not null && objMoein.ToString().ParseToLong() > 0)
                                        {
                                            // Resolves the typed code within ContextGuid to a
                                            // MoeinBusiness; null means no Moein has that code.
                                            MoeinBusiness moeinBusiness = await MoeinBusiness.GetAsync(ContextGuid, objMoein.ToString().ParseToLong());
                                            // An unknown code falls back to SelectMoeinAsync
                                            // rather than leaving the row with a code that has no
                                            // Guid.
                                            if (moeinBusiness == null)
                                            {
                                                await SelectMoeinAsync();
                                            }
                                            else
                                            {
                                                // Binds the row to the found Moein before raising
                                                // OnMoeinSelected, so listeners see the updated
                                                // SelectedItem.
                                                await SelectedItem.SetMoeinGuidAsync(moeinBusiness.Guid);
                                                OnMoeinSelected?.Invoke(moeinBusiness.Guid);
                                                // Tab is queued with SendKeys, so focus moves to the
                                                // next cell after this handler yields.
                                                SendKeys.Send("{Tab}");
                                            }
                                        }
                                        else
                                        {
                                            // After the dialog, Tab is sent only if a Moein was
                                            // actually set; if it was cancelled, the cursor stays
                                            // on the Moein cell.
                                            await SelectMoeinAsync();
                                            if (SelectedItem.MoeinGuid != Guid.Empty)
                                                SendKeys.Send("{Tab}");
                                        }
                                    }
                                    else
                                    {
                                        // An unchanged code skips the lookup but still raises
                                        // OnMoeinSelected, so listeners are refreshed on every
                                        // Enter.
                                        OnMoeinSelected?.Invoke(SelectedItem.MoeinGuid);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                // Once a code is committed, an empty Description is filled from
                                // DfaultDescription; a description the user already typed is kept.
                                if (string.IsNullOrEmpty(Description))
                                    Description = this.DfaultDescription;
                            }
                            #endregion
                            #region Tafilcell Keydown
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil.Index)
                            {

                                // The four Tafsil branches share one pattern and differ only in
                                // the column, the SelectedItem fields, the setter and the relation
                                // level passed to SelectTafsilAsync.
                                object code = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount < 0)
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                else
                                {
                                    // SelectedItem is null-checked here because TafsilGuid is read
                                    // through ?.; a Guid.Empty or changed code triggers a lookup,
                                    // and an unchanged code only re-raises the event.
                                    if ((SelectedItem?.TafsilGuid ?? Guid.Empty) == Guid.Empty || (code ?? 0).ToString().ParseToLong() != SelectedItem.CodeTafsil)
                                    {
                                        if (code is not null && code.ToString().ParseToLong() > 0)
                                        {
                                            // Tafsil codes are resolved within both ContextGuid
                                            // and Sysstem, unlike the Moein lookup, which uses
                                            // ContextGuid alone.
                                            var tafsilBusiness = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, code.ToString().ParseToLong());
                                            if (tafsilBusiness == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel1);
                                            }
                                            else
                                            {
                                                // The Tafsil's group decides which levels it may
                                                // fill. A missing group or missing metadata makes
                                                // the != true test pass and sends the user to the
                                                // level 1 dialog.
                                                var tafsilGroupB = await tafsilBusiness.GetTafsilGroupAsync();
                                                if (tafsilGroupB?.MetaData?.HasLevel1 != true)
                                                {
                                                    await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel1);
                                                }
                                                else
                                                {
                                                    // On a valid level 1 Tafsil the row is bound and
                                                    // OnTafsilSelected receives the whole SelectedItem;
                                                    // no Tab is sent on this path, so the cursor stays
                                                    // in the cell.
                                                    await SelectedItem.SetTafsilGuidAsync(tafsilBusiness.Guid);
                                                    OnTafsilSelected?.Invoke(SelectedItem);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Empty, zero or unparsable input opens the level 1
                                            // Tafsil dialog.
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel1);
                                        }
                                    }
                                    else
                                    {
                                        // An unchanged, already bound Tafsil re-raises the event
                                        // and moves on with Tab.
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                // Same default-description rule as the Moein branch.
                                if (string.IsNullOrEmpty(Description))
                                    Description = this.DfaultDescription;
                            }
                            #endregion

                            #region Tafilcell2 Keydown
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil2.Index)
                            {

                                // Second Tafsil column: the same flow as level 1, checked against
                                // TafsilGuid2 and CodeTafsil2.
                                object code = DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount < 0)
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                else
                                {
                                    // The code is accepted only when its group's metadata has
                                    // HasLevel2; otherwise the level 2 dialog opens.
                                    if ((SelectedItem?.TafsilGuid2 ?? Guid.Empty) == Guid.Empty || (code ?? 0).ToString().ParseToLong() != SelectedItem.CodeTafsil2)
                                    {
                                        if (code is not null && code.ToString().ParseToLong() > 0)
                                        {
                                            var tafsilBusiness = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, code.ToString().ParseToLong());
                                            if (tafsilBusiness == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel2);
                                            }
                                            else
                                            {
                                                var tafsilGroupB = await tafsilBusiness.GetTafsilGroupAsync();
                                                if (tafsilGroupB?.MetaData?.HasLevel2 != true)
                                                {
                                                    await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel2);
                                                }
                                                else
                                                {
                                                    await SelectedItem.SetTafsil2GuidAsync(tafsilBusiness.Guid);
                                                    OnTafsilSelected?.Invoke(SelectedItem);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel2);
                                        }
                                    }
                                    else
                                    {
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                if (string.IsNullOrEmpty(Description))
                                    Description = this.DfaultDescription;
                            }
                            #endregion

                            #region Tafilcell3 Keydown
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil3.Index)
                            {

                                // Third Tafsil column, checked against TafsilGuid3 and CodeTafsil3
                                // and the group's HasLevel3 flag.
                                object code = DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount < 0)
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                else
                                {
                                    if ((SelectedItem?.TafsilGuid3 ?? Guid.Empty) == Guid.Empty || (code ?? 0).ToString().ParseToLong() != SelectedItem.CodeTafsil3)
                                    {
                                        if (code is not null && code.ToString().ParseToLong() > 0)
                                        {
                                            var tafsilBusiness = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, code.ToString().ParseToLong());
                                            if (tafsilBusiness == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel3);
                                            }
                                            else
                                            {
                                                var tafsilGroupB = await tafsilBusiness.GetTafsilGroupAsync();
                                                // A group without HasLevel3 sends the user to the
                                                // level 3 dialog rather than binding the code.
                                                if (tafsilGroupB?.MetaData?.HasLevel3 != true)
                                                {
                                                    await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel3);
                                                }
                                                else
                                                {
                                                    await SelectedItem.SetTafsil3GuidAsync(tafsilBusiness.Guid);
                                                    OnTafsilSelected?.Invoke(SelectedItem);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel3);
                                        }
                                    }
                                    else
                                    {
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                if (string.IsNullOrEmpty(Description))
                                    Description = this.DfaultDescription;
                            }
                            #endregion

                            #region Tafilcell4 Keydown
                            else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil4.Index)
                            {

                                // Fourth Tafsil column, checked against TafsilGuid4 and
                                // CodeTafsil4 and the group's HasLevel4 flag.
                                object code = DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index].Value;
                                if (DGrid.RowCount < 0)
                                {
                                    SendKeys.Send("{Tab}");
                                }
                                else
                                {
                                    if ((SelectedItem?.TafsilGuid4 ?? Guid.Empty) == Guid.Empty || (code ?? 0).ToString().ParseToLong() != SelectedItem.CodeTafsil4)
                                    {
                                        if (code is not null && code.ToString().ParseToLong() > 0)
                                        {
                                            var tafsilBusiness = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, code.ToString().ParseToLong());
                                            if (tafsilBusiness == null)
                                            {
                                                await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel4);
                                            }
                                            else
                                            {
                                                var tafsilGroupB = await tafsilBusiness.GetTafsilGroupAsync();
                                                // A group without HasLevel4 sends the user to the
                                                // level 4 dialog rather than binding the code.
                                                if (tafsilGroupB?.MetaData?.HasLevel4 != true)
                                                {
                                                    await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel4);
                                                }
                                                else
                                                {
                                                    await SelectedItem.SetTafsil4GuidAsync(tafsilBusiness.Guid);
                                                    OnTafsilSelected?.Invoke(SelectedItem);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            await SelectTafsilAsync(EnMoeinTafsilRelationLevel.StLevel4);
                                        }
                                    }
                                    else
                                    {
                                        OnTafsilSelected?.Invoke(SelectedItem);
                                        SendKeys.Send("{Tab}");
                                    }
                                }
                                if (string.IsNullOrEmpty(Description))
                                    Description = this.DfaultDescription;
                            }
                            #endregion
                            #region DescRecall Keydown
                            else if (DGrid.CurrentCell.ColumnIndex == DGDescription.Index)
                            {
                                // Enter on the Description or Ordinal column only moves on with
                                // Tab; the shared checks below still run.
                                SendKeys.Send("{Tab}");
                            }
                            else if (DGrid.CurrentCell.ColumnIndex == DgOrdinal.Index)
                            {
                                SendKeys.Send("{Tab}");
                            }
                            #endregion

                            #region All Grid Keydown
                            // Runs after every Enter. A row with a first Tafsil but no Moein gets
                            // its Moein derived from the Tafsil's group.
                            if (SelectedItem.MoeinGuid == Guid.Empty && (SelectedItem.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                // Reloads the Tafsil by Guid, since the row holds only the Guid at
                                // this point.
                                var tafsilBe = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, SelectedItem.TafsilGuid ?? Guid.Empty);
                                // An unknown Tafsil ends the handler here, which also skips the
                                // Decimal check below.
                                if (tafsilBe == null)
                                    return;

                                // Lists the Moein relations of the Tafsil's group; the count
                                // decides between binding directly and asking the user.
                                var ms = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tafsilBe?.TafsilGroupGuid);
                                // With exactly one relation the Moein is unambiguous and is bound
                                // without a dialog.
                                if (ms?.Count() == 1)
                                {
                                    // Takes the Moein from the TafsilGroupBusiness for that group,
                                    // binds it to the row and raises OnMoeinSelected.
                                    Guid moeinGuid = await (await TafsilGroupBusiness.GetAsync(ContextGuid, tafsilBe?.TafsilGroupGuid ?? Guid.Empty)).GetMoeinGuidAsync();
                                    await SelectedItem.SetMoeinGuidAsync(moeinGuid);
                                    OnMoeinSelected?.Invoke(moeinGuid);
                                }
                                else if (ms != null && ms.Any())
                                {
                                    // With several relations, FRMMoein_Main is opened for this
                                    // Tafsil so the user picks one; a cancelled dialog leaves the
                                    // Moein empty.
                                    FRMMoein_Main frmMoein = new(ContextGuid, tafsilBe);
                                    FormCustom.Utilities.CheckVisibility(this);
                                    if (frmMoein.ShowDialog(this) == DialogResult.OK)
                                    {
                                        await SelectedItem.SetMoeinGuidAsync(frmMoein.SelectedGuid);
                                        OnMoeinSelected?.Invoke(frmMoein.SelectedGuid);
                                    }
                                }
                                else if (ms == null || ms.Count() == 0)
                                {
                                    // With no relations at all, or a null result, the FRMKolMoein
                                    // dialog opens instead, and its SelectedMoeinGuid is bound on
                                    // OK.
                                    FRMKolMoein frmKol = new(ContextGuid, true);
                                    if (frmKol.ShowDialog(this) == DialogResult.OK)
                                    {
                                        await SelectedItem.SetMoeinGuidAsync(frmKol.SelectedMoeinGuid);
                                        OnMoeinSelected?.Invoke(frmKol.SelectedMoeinGuid);
                                    }
                                }
                            }

                            // Reloads the row's Moein, which may have been set by any path above,
                            // to check whether it is Tedadi.
                            MoeinBusiness moeinBusines = await MoeinBusiness.GetAsync(ContextGuid, SelectedItem.MoeinGuid);
                            // Decimal details are requested only for a Tedadi Moein on a row that
                            // has no DecimalGuid yet, so a second Enter on the same row does not
                            // ask again.
                            if (moeinBusines != null && moeinBusines.Tedadi && (DecimalGuid ?? Guid.Empty) == Guid.Empty)
                            {
                                // FRMDecimalSelect is opened with ContextGuid; on OK its
                                // description, price, Guid and quantity are passed to
                                // LoadDecimalData together.
                                FRMDecimalSelect frmDec = new FRMDecimalSelect(ContextGuid, null);
                                FormCustom.Utilities.CheckVisibility(this);
                                if (frmDec.ShowDialog(this) == DialogResult.OK)
                                {
                                    // After loading, picSource is enabled and picDescription
                                    // disabled, so F7 now reaches the source button.
                                    LoadDecimalData(frmDec.FullDesc, frmDec.Price, frmDec.DecimalGuid, frmDec.QT);
                                    picSource.Enabled = true;
                                    picDescription.Enabled = false;
                                }

                            }
                            #endregion

                            break;
                        }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Every exception, including those thrown after an await, is logged with Serilog
                // and swallowed; without this, an async void handler would rethrow it on the UI
                // context.
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
