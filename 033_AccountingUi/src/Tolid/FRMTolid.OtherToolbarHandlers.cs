/*
 * Runs the production voucher form's delete, print and cancel toolbar actions, syncs the
 * voucher-number box, loads data and handles teardown. Delete and print check the button state,
 * the unsaved-changes flag and the Guid of the edited entity _cls, then set DialogResult and close
 * the form. Dispose reads that DialogResult. Any close result other than OK maps _originalObject
 * back onto _cls, so edits that were not accepted are rolled back.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
namespace AccountingUi.Tolid;

public partial class FRMTolid : FormExtention
{
    public async void TSBDelete_ButtonClick(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        var removed = false;
        try
        {
            if (IsDisposed)
                return;

            // Calls made while the button is hidden or disabled do nothing.
            if (!TSBDelete.Enabled || !TSBDelete.Visible)
                return;

            // A voucher that was never saved has an empty Guid and nothing to remove.
            if (_cls.Guid == Guid.Empty)
                return;

            var id = await _cls.GetId2Async();
            if (MessageBox.Show("مایل به حذف رسید تولید شماره '" + id + "' هستید ؟", "هشدار",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2,
                    (MessageBoxOptions)MessageBoxOptions.RightAlign) != DialogResult.Yes)
                return;

            // Cleared only for a confirmed delete, so a declined or skipped delete leaves the form
            // open with its unsaved edits still flagged.
            IsFormContentsChanged = false;
            res.AddReturnedValue(await _cls.RemoveAsync(EnSystem.Accounting, 10));
            // Set even when RemoveAsync reports an error; the finally block checks HasError first.
            removed = true;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            // An error, whether returned by RemoveAsync or thrown, is shown and the form stays
            // open. Only an error-free removal closes with OK, which also stops Dispose from
            // restoring the original values.
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res);
            else if (removed)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    public void TSBPrint_ButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDisposed)
                return;

            if (!TSBPrint.Enabled || !TSBPrint.Visible)
                return;

            var declined = false;
            // Unsaved edits must be saved or declined before printing.
            if (IsFormContentsChanged)
            {
                if (_cls.Guid == Guid.Empty)
                {
                    if (MessageBox.Show("مایل به ثبت رسید تولید هستید ؟", "پیغام سیستم",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                            (MessageBoxOptions)MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        // For a new voucher, printing stops after the save is triggered, so the
                        // user has to print again.
                        BTNSave.PerformClick();
                        return;
                    }
                    else
                    {
                        MessageBox.Show("رسید تولید تا زمانی که ثبت نشود قابل چاپ نیست", "خطا", MessageBoxButtons.OK,
                            MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                            (MessageBoxOptions)MessageBoxOptions.RightAlign);
                        // Declining to save a new voucher ends the print with an error message,
                        // because there is no Guid to print.
                        return;
                    }
                }
                else
                {
                    if (MessageBox.Show("مایل به اعمال تغییرات هستید ؟", "پیغام سیستم",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                            (MessageBoxOptions)MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        _isLoad = false;
                        BTNSave.PerformClick();
                    }
                    else
                        declined = true;
                }
            }

            // This is reached with an empty Guid only when there were no pending edits. With no
            // rows either, there is nothing to print.
            if (_cls.Guid == Guid.Empty && DGridExport.RowCount == 0)
                return;

            using (PrintV6.UI.FRMPrint f = new PrintV6.UI.FRMPrint(this.ContextGuid, StiType.VoucherProduction, _cls.Guid, Document.VoucherProduction))
            {
                FormCustom.Utilities.CheckVisibility(this);
                f.ShowDialog(this);
            }

            DialogResult = declined ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void TSBCancel_ButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (!TSBCancel.Enabled || !TSBCancel.Visible)
                return;
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void TXTSanadNO_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // Writes back only while the box has focus, so text set by code does not overwrite
            // SanadNo. Non-digit characters are removed before parsing.
            if (TXTSanadNO.Focused)
                _cls.SanadNo = PacketParser.Text.RemoveNoNumbers(TXTSanadNO.Text).ParseToInt();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async void FRMTolid_Load(object sender, EventArgs e)
    {
        await LoadDataAsync();
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Pending async work is cancelled on every call, before the once-only guard.
            _token?.Cancel();
            _token = null;

            // The guard stops the restore and component disposal from running twice.
            if (_isDisposed)
                return;
            _isDisposed = true;

            if (DialogResult != DialogResult.OK)
            {
                try
                {
                    // Copies _originalObject's values back onto _cls, undoing edits on any close
                    // that was not OK.
                    EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMapper.Instance.MapAsync(ContextGuid, _originalObject, _cls);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
}
