/*
 * Event handlers for the customer editing form. Group and title combos are managed through the
 * group list, group editor and title editor dialogs, opened by button or by Insert/F7. After a
 * dialog returns OK, the combo's list is reloaded and then the saved item is selected by Guid.
 * Other handlers switch side panels, enable date pickers, add and remove pictures, and edit the
 * phone-number grid. Typing a name starts a cancellable lookup of similar names. Most handlers
 * catch and log exceptions so a failing action does not close the form.
 */
using AccountingUi.Customers.Group;
using AccountingUi.Visit_Tour;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DataGridViewComboBoxCell = System.Windows.Forms.DataGridViewComboBoxCell;
using DataGridViewComboBoxEditingControl = System.Windows.Forms.DataGridViewComboBoxEditingControl;

#nullable disable
namespace AccountingUi.Customers.Customers;

public partial class FrmCustomerNew : CacheBaseForm
{
    /// <summary>
    /// Remembers the current group before opening the group list dialog, so the selection can be
    /// put back after the combo is reloaded. With no selection, Guid.Empty is remembered.
    /// </summary>
    private async void BTNGroup_OnClick(object sender, EventArgs e)
    {
        try
        {
            cmb_group.Focus();
            Guid zGroup;
            if (cmb_group.SelectedValue != null)
            {
                zGroup = (Guid)cmb_group.SelectedValue;
            }
            else
            {
                zGroup = Guid.Empty;
            }

            var frm = new FRMCustGroupMain(ContextGuid);
            FormCustom.Utilities.CheckVisibility(this);
            // Only an OK result replaces the remembered group with the dialog's Guid; on cancel
            // the earlier selection is restored.
            if (frm.ShowDialog(this) == DialogResult.OK) zGroup = frm.Guid;
            // The list is reloaded before SelectedValue is set, so a group created or renamed in
            // the dialog is already in the items when it is selected.
            await UpdateCustomerGroupAsync();
            cmb_group.SelectedValue = zGroup;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Insert opens an empty group editor for a new group, and F7 opens the editor on the selected
    /// group. After OK, both reload the list and select the saved group from frm.Str.Guid. Other
    /// keys are ignored.
    /// </summary>
    private async void cmb_group_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                {
                    var frm = new FRMCustGroup(ContextGuid);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        break;

                    await UpdateCustomerGroupAsync();
                    cmb_group.SelectedValue = frm.Str.Guid;
                    break;
                }
                case Keys.F7:
                {
                    var zGroup = (Guid)cmb_group.SelectedValue;
                    var frm = new FRMCustGroup(ContextGuid, zGroup);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        await UpdateCustomerGroupAsync();
                        cmb_group.SelectedValue = frm.Str.Guid;
                    }

                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same Insert/F7 pattern as the group combo, but for customer titles, with the saved title's
    /// Guid read from frm.Guid.
    /// </summary>
    private async void CMBTitle_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                {
                    var frm = new FRMCustTitle(ContextGuid);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        break;
                    await UpdateCustomerTitleAsync();
                    CMBTitle.SelectedValue = frm.Guid;
                    break;
                }
                case Keys.F7:
                {
                    var frm = new FRMCustTitle(ContextGuid, (Guid)CMBTitle.SelectedValue);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        await UpdateCustomerTitleAsync();
                        CMBTitle.SelectedValue = frm.Guid;
                    }

                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Clicking the picture beside the code box asks SetCodeAsync for a code.
    /// </summary>
    private async void PictureBox1_Click(object sender, EventArgs e)
    {
        await SetCodeAsync();
    }

    /// <summary>
    /// Each tick resets the interval, so the interval the timer started with governs only the first
    /// tick. After that the code box blinks every 300 ms. Black turns red, and any other colour
    /// turns black.
    /// </summary>
    private void Timer_Code_Tick(object sender, EventArgs e)
    {
        try
        {
            Timer_Code.Interval = 300;

            TxtCode.ForeColor = TxtCode.ForeColor == Color.Black ? Color.Red : Color.Black;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The visitor, supplier and customer radio buttons all hand the change to ChangeCustType, so
    /// the three stay consistent.
    /// </summary>
    private void RBVisitor_CheckedChanged(object sender, EventArgs e)
    {
        ChangeCustType();
    }

    /// <summary>
    /// Each of the five date check boxes enables or disables only its matching New_RDate picker.
    /// </summary>
    private void CBDate1_CheckedChanged(object sender, EventArgs e)
    {
        New_RDate1.Enabled = CBDate1.Checked;
    }

    private void CBDate2_CheckedChanged(object sender, EventArgs e)
    {
        New_RDate2.Enabled = CBDate2.Checked;
    }

    private void CBDate3_CheckedChanged(object sender, EventArgs e)
    {
        New_RDate3.Enabled = CBDate3.Checked;
    }

    private void CBDate4_CheckedChanged(object sender, EventArgs e)
    {
        New_RDate4.Enabled = CBDate4.Checked;
    }

    private void CBDate5_CheckedChanged(object sender, EventArgs e)
    {
        New_RDate5.Enabled = CBDate5.Checked;
    }

    /// <summary>
    /// The lookup runs only while the box has focus, so text set by code (for example, while
    /// loading a customer) does not trigger it.
    /// </summary>
    private void txt_name_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (txt_name.Focused)
            {
                // Each keystroke cancels the previous token and creates a fresh one with a
                // one-minute timeout. An older RefreshName_Family call holding the earlier token
                // can then see it cancelled, and the latest call gets the new token.
                _loadSimilarNameToken?.Cancel();
                _loadSimilarNameToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _loadSimilarNameToken.Token;
                RefreshName_Family(token);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void LLAddPicFace_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        await LoadFromFileFace();
    }

    /// <summary>
    /// Clears the stored face file, if there is one, and the displayed image. The link stays
    /// disabled during the work and is re-enabled in finally, even when clearing throws.
    /// </summary>
    private void LLDelPicFace_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            LLDelPicFace.Enabled = false;

            PicFaceFileInfo?.ClearFile();
            PIC.Image = null;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        finally
        {
            LLDelPicFace.Enabled = true;
        }
    }

    private async void LBLADDPicSign_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        await LoadFromFileSign();
    }

    /// <summary>
    /// Same as the face picture: clears the signature file info and image, with the link disabled
    /// until finally.
    /// </summary>
    private void LBLDelPicSign_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            LBLDelPicSign.Enabled = false;
            PicSignFileInfo?.ClearFile();
            PICSign.Image = null;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        finally
        {
            LBLDelPicSign.Enabled = true;
        }
    }

    private void RBSUP_CheckedChanged(object sender, EventArgs e)
    {
        ChangeCustType();
    }

    private void RBCust_CheckedChanged(object sender, EventArgs e)
    {
        ChangeCustType();
    }

    /// <summary>
    /// Opens the visit area list. On OK, the chosen area is loaded by Guid (Guid.Empty when none
    /// was selected) and stored in AreaBusiness.
    /// </summary>
    private async void BTNMasir_OnClick(object sender, EventArgs e)
    {
        try
        {
            var Frm = new FrmVisitAreaMain(ContextGuid, false);
            if (Frm.ShowDialog() != DialogResult.OK) return;
            AreaBusiness = await VisitorAreaBusiness.GetAsync(ContextGuid, Frm.SelectedArea?.Guid ?? Guid.Empty);
            // When no area is found, AreaBusiness stays null and the combo keeps its previous
            // selection.
            if (AreaBusiness == null) return;
            CmbArea.SelectedValue = AreaBusiness.Guid;
            Frm.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Runs on every paint of every cell, so the row-number column stays 1-based after rows are
        // inserted or removed; row 0 shows 1. It is written only when it differs, and never into the
        // new row, which keeps no value: a write repaints the cell, so either painted the grid for ever.
        if (!DGrid.Rows[e.RowIndex].IsNewRow && !Equals(DGrid.Rows[e.RowIndex].Cells["dg_Radif"].Value, e.RowIndex + 1))
            DGrid.Rows[e.RowIndex].Cells["dg_Radif"].Value = e.RowIndex + 1;
    }

    /// <summary>
    /// Enter in the grid is sent on as a Tab keystroke, so the cursor moves to the next cell
    /// instead of the next row.
    /// </summary>
    private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r') SendKeys.Send("{Tab}");
    }

    /// <summary>
    /// Disposes the form as soon as it has closed.
    /// </summary>
    private void FrmCustomerNew_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }


    /// <summary>
    /// Insert starts UpdateVisitorArea(Guid.Empty) on a thread-pool task without waiting for it. F7
    /// raises the area button's click, reusing its dialog flow.
    /// </summary>
    private void CmbArea_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    Task.Run(() => UpdateVisitorArea(Guid.Empty));
                    break;
                case Keys.F7:
                    BTNMasir.PerformClick();
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Switching grid combo editors to DropDown lets the user type a value that is not in the list;
    /// DGrid_CellValidating then keeps that value.
    /// </summary>
    private void DGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
        try
        {
            if (e.Control is not DataGridViewComboBoxEditingControl comboBox) return;
            comboBox.DropDownStyle = ComboBoxStyle.DropDown;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Runs only when the current cell is a combo cell in edit mode. A typed value missing from
    /// that cell's items is added to them and set as the cell's value.
    /// </summary>
    private void DGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
        try
        {
            if (sender is not DataGridView dgv) return;
            if (!dgv.CurrentCell.IsInEditMode) return;
            if (dgv.CurrentCell.GetType() != typeof(DataGridViewComboBoxCell)) return;

            var dropDownList = (DataGridViewComboBoxCell)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (dropDownList.Items.Contains(e.FormattedValue)) return;

            dropDownList.Items.Add(e.FormattedValue);
            dropDownList.Value = e.FormattedValue;

            // The value is also added once to the dg_Title column's shared items, so other rows
            // can pick it. A value already present is not added twice.
            if (dg_Title.Items.Contains(e.FormattedValue)) return;
            dg_Title.Items.Add(e.FormattedValue);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The connection, account, picture and other icons each pass their own panel and icon to
    /// SetPanelUi.
    /// </summary>
    private void picConnection_Click(object sender, EventArgs e)
    {
        SetPanelUi(pnlConnection, picConnection);
    }

    /// <summary>
    /// Acts only on clicks in the remove column. When the current row's number is null or empty,
    /// the row is removed at once. Otherwise it is removed only if the user answers Yes to a prompt
    /// that asks for confirmation and shows the number.
    /// </summary>
    private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (e.ColumnIndex != dg_RemoveNumber.Index) return;

            if (DGrid.RowCount <= 0) return;
            var numValue = DGrid[dg_Number.Index, DGrid.CurrentRow.Index].Value;
            if (numValue is not { } || string.IsNullOrEmpty(numValue.ToString()))
            {
                DGrid.Rows.RemoveAt(DGrid.CurrentRow.Index);
                return;
            }

            if (MessageBox.Show(
                    $"آیا از حذف شماره {numValue} اطمینان دارید؟", @"پیغام سیستم",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) return;

            DGrid.Rows.RemoveAt(DGrid.CurrentRow.Index);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Adds a row and moves the current cell to the number column of the grid's last row, so the
    /// user can type the number straight away.
    /// </summary>
    private void mnuAddNewNumber_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Rows.Add();
            DGrid.CurrentCell = DGrid[dg_Number.Index, DGrid.RowCount - 1];
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The period amount field is shown only while a visit period is selected. Clearing the
    /// selection hides it and resets it to 0, so no stale amount is kept.
    /// </summary>
    private void cmbVisitPeriod_SelectedValueChanged(object sender, EventArgs e)
    {
        try
        {
            if (cmbVisitPeriod.SelectedValue == null)
            {
                lblVisitPriodTitle.Visible = false;
                txtVisitPriod.Visible = false;
                txtVisitPriod.Value = 0M;
            }
            else
            {
                lblVisitPriodTitle.Visible = true;
                txtVisitPriod.Visible = true;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void picAccount_Click(object sender, EventArgs e)
    {
        SetPanelUi(pnlAccount, picAccount);
    }

    private void picPic_Click(object sender, EventArgs e)
    {
        SetPanelUi(pnlPic, picPic);
    }

    private void picOther_Click(object sender, EventArgs e)
    {
        SetPanelUi(pnlOther, picOther);
    }

    /// <summary>
    /// Marks the wheel event as handled, so scrolling over the combo does not change its selection.
    /// If the event args are not HandledMouseEventArgs, the cast fails and is logged.
    /// </summary>
    private void ToolStripComboBox_MouseWheel(object sender, MouseEventArgs e)
    {
        try
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }
        catch (Exception ex )
        {
            Log.Error(ex, "");
        }
    }
}
