using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using AccountingDal.Settings;
using AccountingUi.CashierLog;
using AccountingUi.Desc.Forms;
using AccountingUi.Properties;
using AccountingUi.SanadUi.Forms;
using EntityCache;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.SanadUi;

public partial class UcSanadNew : UserControl, IHasContext
{
    private async Task GetGardeshAsync()
    {
#if false // another version: ReportSanad exists in no part
        await ReportSanad.PrintSanadAsync(Sanad.Guid, ContextGuid, Access, true, false, false, false, 0);
#endif
    }

    /// <summary>
    ///     این متد برای عدم نمایش اطلاعات حسابداری استفاده می شود
    /// </summary>
    public void SetDisable()
    {
        // Turns off the grid and every editing button so the voucher can't be changed. The print,
        // cover-print and note buttons are left as they are.
        try
        {
            DGrid.Enabled = false;
            picSave.Enabled = false;
            picGardesh.Enabled = false;
            picImport.Enabled = false;
            picAdd.Enabled = false;
            picCopy.Enabled = false;
            picCut.Enabled = false;
            picPaste.Enabled = false;
            picDeleteRow.Enabled = false;
            picDeleteAllRows.Enabled = false;
            picSource.Enabled = false;
            picRemove.Enabled = false;
            picMoveDown.Enabled = false;
            picMoveUp.Enabled = false;
            picAuto.Enabled = false;
            picManual.Enabled = false;
            picAllArticles.Enabled = false;
            picAddSanad.Enabled = false;
            picDescription.Enabled = false;
            picHistory.Enabled = false;
            picAttachment.Enabled = false;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private string _dfaultDescription = "";
    /// <summary>
    /// Holds the row text from the last copy or cut. It starts as "", so pasting before any copy
    /// clears the description.
    /// </summary>
    private string _string = "";

    public UcSanadNew()
    {
        InitializeComponent();

        // Set after InitializeComponent so the application font replaces the one the designer
        // assigned.
        DGrid.Font = ApllicationSettings.APPSettings.Font;
    }

    #region Events

    private void sanadDetBusinessBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // If Current is null, SelectedItem becomes null, and the handlers below check for
            // that. A cast failure is only logged, and SelectedItem keeps its previous value.
            SelectedItem = (Sanad_DetBusiness)sanadDetBusinessBindingSource.Current;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void DGrid_KeyDown(object sender, KeyEventArgs e)
    {
        if (SelectedItem == null) return;

        if (SelectedItem.IsDisposed) return;

        // Keys.Add is the numeric keypad plus key. It appends an empty row at the voucher's next
        // ordinal.
        if (e.KeyCode == Keys.Add)
        {
            await AddEmpRowAsync(Sanad.NextOrdinal());
            e.Handled = true;
        }
    }

    private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (SelectedItem == null || SelectedItem.IsDisposed) return;
            // Column 1 is skipped entirely: no read-only change and no selection events.
            if (e.ColumnIndex == 1)
                return;

            // در سند خودکار یا ردیف دارای مقدار، سلول فعال نمی شود
            // فقط در سند دستی حق دسترسی به ان ها را خواهد داشت
            if (!IsManualSanad(e.RowIndex) || SelectedItem.Qt > 0)
                //غیر فعال کردن سلول 
                DGrid[e.ColumnIndex, e.RowIndex].ReadOnly = true;

            //قفل سلول و غیر قابل کلیک کردن آن
            DisableOrEnable(e.RowIndex);

            if (SelectedItem == null)
                return;

            // The moein selection is raised first, then the tafsil selection with the whole row.
            OnMoeinSelected?.Invoke(SelectedItem.MoeinGuid);

            if (SelectedItem != null) OnTafsilSelected?.Invoke(SelectedItem);
        }



        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    ///     وظیفه پر کردن گردس خالی
    /// </summary>
    private async void picSource_OnClick(object sender, EventArgs e)
    {
        await FillRests();
    }

    private async void picAdd_OnClick(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            await AddEmpRowAsync(Sanad.NextOrdinal());
        }

        catch (Exception exception)
        {
            Log.Error(exception, "");
        }



    }

    private async void picDeleteRow_OnClick(object sender, EventArgs e)
    {
        await DeleteRowAsync();
    }

    private void picCopy_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (DGrid.CurrentRow == null) return;
            _isCopied = true;
            _string = SelectedItem?.RowDesc ?? "";
            // Debit takes precedence over credit. If both are zero, _price keeps its value from an
            // earlier copy.
            if ((SelectedItem?.Debit ?? 0) > 0)
                _price = SelectedItem.Debit;
            else if ((SelectedItem?.Credit ?? 0) > 0) _price = SelectedItem.Credit;
            DGrid.Focus();
        }




        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private void picPaste_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (DGrid.CurrentRow == null) return;
            // Pasting works only in a manual voucher. The description is always replaced, even by
            // "".
            if (IsManualSanad(DGrid.CurrentRow.Index))
                if (DGrid.CurrentRow != null)
                {
                    Description = _string;
                    // The amount goes only into the debit or credit column under the cursor, and
                    // only if that cell is zero or less. For example, after copying a row with
                    // debit 500, pasting on a credit cell of 0 sets it to 500, while a credit of
                    // 200 stays 200.
                    if (DGrid.CurrentCell.ColumnIndex == DGBedehkar.Index && Debit <= 0)
                        Debit = _price;
                    else if (DGrid.CurrentCell.ColumnIndex == DGBestankar.Index && Credit <= 0)
                        Credit = _price;
                }

            DGrid.Focus();
        }



        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private void picMoveUp_OnClick(object sender, EventArgs e)
    {
        MoveUp();
    }

    private void picMoveDown_OnClick(object sender, EventArgs e)
    {
        MoveDown();
    }

    private void picPrint_OnClick(object sender, EventArgs e)
    {
        OnPrintRequest?.Invoke();
    }

    private void picRemove_OnClick(object sender, EventArgs e)
    {
        OnDeleteRequest?.Invoke();
    }

    /// <summary>
    /// نمایش همه سر فصل ها
    /// </summary>
    private void picAllArticles_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Rebinds the grid to every row of the voucher. If the list is null, the grid is bound
            // to null.
            sanadDetBusinessBindingSource.DataSource = Sanad.ListSanad_Det?.ToSortableBindingList();
        }




        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    /// <summary>
    ///     توزیع سند به شکل خودکار
    /// </summary>
    private async void picAuto_OnClick(object sender, EventArgs e)
    {
        try
        {
#if false // another version: FrmTozi, GlobalLoader and SanadBusiness.list_Sanad_Det exist in no part
            var fmAuto = new FrmTozi(ContextGuid, Sanad, Debit, Credit, Description);
            if (fmAuto.ShowDialog() == DialogResult.OK)
            {
                // The voucher is reloaded before the rows are read, so the grid shows the rows
                // written by the distribution form. The current row then moves to the first row.
                await GlobalLoader.LoadSanadById(Sanad.Guid);
                sanadDetBusinessBindingSource.DataSource = (await Sanad.list_Sanad_Det())
                        .ToSortableBindingList();
                sanadDetBusinessBindingSource.ResetCurrentItem();
                sanadDetBusinessBindingSource.ResetBindings(false);
                DGrid.Refresh();
                sanadDetBusinessBindingSource.MoveFirst();

            }
#endif

        }



        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private void picAddSanad_OnClick(object sender, EventArgs e)
    {
        OnCreateRequest?.Invoke();
    }

    private void picDescription_OnClick(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            if (DGrid.CurrentRow == null) return;
            // Only manual vouchers accept a stored description. The grid is focused even when
            // nothing else happens.
            if (!IsManualSanad(DGrid.CurrentRow.Index)) return;
            {
                var df = new frmDescMainNew(ContextGuid, DescSection.Sanad);
                this.CheckVisibility();




                if (df.ShowDialog(this) != DialogResult.OK) return;
                // Any open cell edit is committed before the chosen description is assigned.
                DGrid.EndEdit();
                Description = df.SelectedDescription;

            }
        }



        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private void picHistory_OnClick(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMLogMain(ContextGuid, Sanad.Guid, EnLog.Sanad, Access);
            this.CheckVisibility();
            frm.ShowDialog(this);
        }



        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void CMDelete_Click(object sender, EventArgs e)
    {
        await DeleteRowAsync();
    }

    private void CMMoveDown_Click(object sender, EventArgs e)
    {
        MoveDown();
    }

    private void CMMoveUP_Click(object sender, EventArgs e)
    {
        MoveUp();
    }

    private void mnuDeleteAll_Click(object sender, EventArgs e)
    {
        DeleteAllRows();
    }

    private async void CMReport_Click(object sender, EventArgs e)
    {
        await GetGardeshAsync();
    }

    private async void mnuAddRow_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            await AddEmpRowAsync(Sanad.NextOrdinal());
        }




        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private void mnuCopySanadToClipBoard_Click(object sender, EventArgs e)
    {
        try
        {
            // A null or empty row list leaves the clipboard untouched.
            if (!(Sanad?.ListSanad_Det?.Any() ?? false))
                return;
            Clipboard.SetText(Sanad.ListSanad_Det.ToStringJson());
        }

        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private void picAttachment_OnClick(object sender, EventArgs e)
    {
        try
        {
            // With no selected row, Guid.Empty is passed as the row key.
            var frm = new frmSanadLink(ContextGuid, Sanad, SelectedItem?.Guid ?? Guid.Empty);
            if (frm.ShowDialog(FindForm()) != DialogResult.OK) return;
            Sanad.SetAttachmentModel(frm.AttachmentList);
            // Refreshes the grid so it reflects the attachments just set on the voucher.
            sanadDetBusinessBindingSource.ResetBindings(false);

        }





        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private async void picNote_OnClick(object sender, EventArgs e)
    {
        try
        {
            // The notes tied to this voucher.
            await new Note.frmNoteMainNew(ContextGuid, new PacketParser.Filters.NoteFilter { AsGuid = Sanad.Guid, AsType = Document.Sanad }).ShowAsync(this);
        }

        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private async void picManual_OnClick(object sender, EventArgs e)
    {
        await CreateManual();
    }

    private void picPrint2_OnClick(object sender, EventArgs e)
    {
        OnPrintCoverRequest?.Invoke();
    }

    private async void picGardesh_OnClick(object sender, EventArgs e)
    {
        await GetGardeshAsync();
    }

    private void picImport_OnClick(object sender, EventArgs e)
    {
        OnImportRequest?.Invoke();
    }

    private void picDeleteAllRows_OnClick(object sender, EventArgs e)
    {
        DeleteAllRows();
    }

    private void picSave_OnClick(object sender, EventArgs e)
    {
        // The control doesn't save by itself; saving is left to whoever handles OnSaveRequest.
        OnSaveRequest?.Invoke();
    }

    private void picCut_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (DGrid.CurrentRow == null) return;
            // Cut moves only the text. The amount and _price are not touched. In a voucher that
            // isn't manual, only focus changes.
            if (IsManualSanad(DGrid.CurrentRow.Index))
            {
                _string = Description;
                Description = "";
            }

            DGrid.Focus();
        }




        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    private async void DGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (SelectedItem != null)
            if (SelectedItem.IsDisposed)
                return;
        // 42 is the '*' character, a second shortcut for adding a row. Unlike KeyDown, a null
        // SelectedItem doesn't block it; only a disposed one does.
        if (e.KeyChar == 42)
        {
            await AddEmpRowAsync(Sanad.NextOrdinal());
            e.Handled = true;
        }
    }

    #endregion
}
