/*
 * Toolbar and lifecycle handlers for a form that edits one record held in _cls. Delete and print
 * close the form with OK; cancel closes it with Cancel. Print may first call BTNSave.PerformClick
 * when there are unsaved changes. The DialogResult each handler sets decides what Dispose does:
 * when it isn't OK, Dispose passes _originalObject and _cls to TolidMapper.MapAsync. Delete, print
 * and cancel do nothing unless their toolbar button is enabled and visible.
 */
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.VisualBasic;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakUi;
using PrintV6;
using Serilog;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System;
using System.Security.Policy;
using System.Web;
using System.Windows.Forms;

namespace AccountingUi.Tolid
{
    public partial class FRMTolid : FormCustom.FormExtention
    {
        /// <summary>
        /// Errors and the close decision go through res and deleted, so the finally block alone
        /// decides between showing errors and closing.
        /// </summary>
        public async void TSBDelete_ButtonClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            var deleted = false;
            try
            {
                if (IsDisposed) return;
                if (TSBDelete.Enabled == false || TSBDelete.Visible == false) return;
                if (_cls.Guid == Guid.Empty) return;
                // The prompt includes the record's number from GetId2Async. Button2 (No) is the
                // default, so pressing Enter declines.
                if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به حذف رسید تولید شماره '") + (await _cls.GetId2Async()).ToString() + PacketParser.Utilities.GetTranslate("' هستید ؟"),
                    PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) ==
                    DialogResult.Yes)
                {
                    // The changed flag is cleared only for a confirmed delete, so a declined or
                    // skipped delete leaves the form open with its unsaved edits still flagged.
                    IsFormContentsChanged = false;
                    res.AddReturnedValue(await _cls.RemoveAsync(PacketParser.Entities.EnSystem.Accounting, 10));
                    deleted = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is also added to res, so the finally block shows it to the user as
                // well as logging it.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every path, early returns and a declined prompt included. Only a
                // completed delete without an error closes the form with OK.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else if (deleted)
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
                if (IsDisposed) return;
                if (TSBPrint.Enabled == false || TSBPrint.Visible == false) return;
                // With unsaved changes, an unsaved record (empty Guid) cannot print: Yes saves it
                // and returns without printing, and No shows an error and returns. An already
                // saved record saves on Yes and continues to print, or prints the stored version
                // on No.
                if (IsFormContentsChanged)
                {
                    if (_cls.Guid == Guid.Empty)
                    {
                        if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به ثبت رسید تولید هستید ؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                                MessageBoxOptions.RightAlign) == DialogResult.Yes)
                        {
                            BTNSave.PerformClick();
                            return;
                        }
                        MessageBox.Show(PacketParser.Utilities.GetTranslate("رسید تولید تا زمانی که ثبت نشود قابل چاپ نیست"),
                            PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }
                    if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                            MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        _isLoad = false;
                        BTNSave.PerformClick();
                    }
                }

                // Printing is skipped only when the record has no Guid and the grid has no rows. A
                // record that is already saved always reaches the print dialog.
                if (_cls.Guid == Guid.Empty && DGridExport.RowCount == 0) return;
                // The print form gets the context, the Production report type, this record's Guid
                // and the document kind.
                var frm = new PrintV6.UI.FRMPrint(ContextGuid
                    , StiType.Production
                    , _cls.Guid
                    , PacketParser.Entities.Document.Tolid
                    , null);

                FormCustom.Utilities.CheckVisibility(this);

                // The print form is shown modally with this form as owner and disposed once it
                // closes.
                frm.ShowDialog(this);
                frm.Dispose();
                // This form closes with OK however the print dialog ended, so Dispose skips the
                // mapper.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Errors here are only logged, and the user gets no message.
                Log.Error(ex, "");

            }
        }

        public void TSBCancel_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (TSBCancel.Enabled == false || TSBCancel.Visible == false) return;
                // A Cancel result makes Dispose run the mapper on _cls.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        private void TXTSanadNO_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only text typed while the box has focus reaches SanadNo, so setting Text in code
                // doesn't write back to _cls.
                if (TXTSanadNO.Focused == true)
                {
                    // The text passes through RemoveNoNumbers and ParseToInt before it is stored.
                    _cls.SanadNo =
                        PacketParser.Text.RemoveNoNumbers(TXTSanadNO.Text).ParseToInt();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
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
                // The token is cancelled on every call, repeats included. The _isDisposed guard
                // below makes the rest run once.
                _token?.Cancel();
                _token = null;
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Any close other than OK reaches this branch, including Cancel and closing the
                // window directly. Mapper failures are logged so that disposal continues.
                if (DialogResult != DialogResult.OK)
                {
                    try
                    {
                        EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMapper.Instance.MapAsync(
                            ContextGuid, _originalObject,
                            _cls, "");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }

                // Components are disposed before the base form, after the mapping step.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }
    }
}
