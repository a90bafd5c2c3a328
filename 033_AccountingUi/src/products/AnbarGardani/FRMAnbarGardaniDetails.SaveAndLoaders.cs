/*
 * Saves the form's data from a button click: it refreshes the details from the grid, lists grid
 * rows whose real amount is negative for the user to confirm, picks a status, validates, saves,
 * then offers to print. Errors from any step collect in one ReturnedSaveFuncInfo, which the
 * finally block either shows or, when clean, uses to close the form with an OK result. Three small
 * loaders at the end call LoadDataAsync with different arguments.
 */
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PrintV6;
using Serilog;
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FRMAnbarGardaniDetails : LkUiFactory
    {
        private async void BTNSabt_Click(object sender, EventArgs e)
        {
            Waiter waiter = null;
            // Progress marker that only feeds the error log, so a logged exception shows roughly
            // which step failed.
            int line = 0;
            var result = new ReturnedSaveFuncInfo();
            // Stays true on every path that does not set it false, so the finally block closes the
            // form even after an early return such as declining to print.
            var isExit = true;
            try
            {
                if (!BTNSabt.Enabled || !BTNSabt.Visible) return;
                waiter = new Waiter("ذخیره برگه انبارگردانی...\r\nلطفا کمی صبر کنید...", this);
                BTNSabt.Enabled = false;
                DGrid.Focus();
                await GetDataAsync();
                // An empty detail list only records an error here; the return happens at the
                // HasError check after the status is chosen.
                if (_cls.ListAnbarGardaniDet.Count <= 0)
                {
                    result.AddError(EnSystem.Accounting, "هیچ داده ای برای ثبت وجود ندارد", "");
                }
                line = 2;
                var str = "";
                line = 3;
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    // Each row whose parsed real amount is below zero adds its product code and
                    // depot name, with the depot word removed, to str.
                    if (PacketParser.Utilities.ParseToDecimal(DGrid[DGRealAmount.Index, i].Value.ToString(), 0, 3) < 0)
                    {
                        str += "کد کالای " + DGrid[DG_PrdCode.Index, i].Value + "در انبار " + DGrid[DG_PrdDepotName.Index, i].Value.ToString().Replace("انبار", "") + "\r\n";
                    }
                    line = 4;
                }
                if (!string.IsNullOrEmpty(str))
                {
                    line = 5;
                    if (MessageBox.Show("مقدار واقعی کالاهای ذیل منفی می باشد، آیا مایل به ثبت برگه ی انبار گردانی هستید؟\r\n" + str, "پیغام سیستم",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.No)
                    {
                        isExit = false;
                        return;
                    }
                }
                // A null list gives null from the null-conditional, and the coalesce turns that
                // into true, so null and empty both give status 0.
                if (!_sanadList?.Any() ?? true)
                {
                    _cls.StatusId = 0;/*قطعی*/
                }
                else
                {
                    if (_sanadList?.Count() == 1)
                    {
                        _cls.StatusId = (short)_sanadList.First().Id;
                    }
                    else
                    {
                        // With two or more entries the combo box decides; a null selection parses
                        // as 0.
                        _cls.StatusId = PacketParser.Utilities.ParseToShort((cmbStatus.SelectedValue ?? 0).ToString(), 0);
                    }
                }
                if (result.HasError) return;
                result.AddReturnedValue(await _cls.CheckValidationAsync(EnSystem.Accounting), ReturnedState.WithException);
                if (result.HasError) return;
                if (result.HasWarning || result.HasInformation)
                {
                    var warningFRM = new FrmShowErrorMessage(ContextGuid, result, "هشدار", MessageBoxButtons.OKCancel);
                    Utilities.CheckVisibility(this);
                    // Only an Ignore result lets the save go ahead; any other result keeps the
                    // form open.
                    if (warningFRM.ShowDialog(this) != DialogResult.Ignore)
                    {
                        isExit = false;
                        return;
                    }
                }
                // The third argument is true only when the cached context source is Js.
                result.AddReturnedValue(await _cls.SaveAsync(EnSystem.Accounting, 0, ClsCache.GetCache(ContextGuid).Source == ENSource.Js, false), ReturnedState.WithException);
                if (result.HasError) return;
                if (MessageBox.Show("آیا مایل به چاپ انبارگردانی هستید؟", "پیغام سیستم",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) != DialogResult.Yes) return;
                var rep = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.InventoryList);
                rep.SanadGuid = _cls.Guid;
                await rep.PrintAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The Error Line IS :{line}");
                result.AddReturnedValue(ex, "");
                // Keeps the form marked as changed after a failure, since the finally block will
                // not close it.
                Modified = true;
            }
            finally
            {
                if (!Visible) Log.Error("frmAnbargardani is not visible!");
                if (IsDisposed) Log.Error("frmAnbargardani is disposed!");
                BTNSabt.Enabled = true;
                // With errors the form stays open and enabled for another try; without them and
                // with isExit true it closes.
                if (result.HasError) await this.ShowReturnedSavedFuncInfoAsync(result, "خطا در ثبت برگه انبارگردانی", "فرم انبار گردانی-فاینالی اش");
                else
                    if (isExit)
                {
                    Modified = false;
                    DialogResult = DialogResult.OK;
                    Close();
                }
                // Disposed last so the wait indicator stays up until the error dialog or close has
                // run.
                waiter?.Dispose();
            }
        }
        /// <summary>
        /// The three loaders differ only in what they pass: this one passes the current
        /// isLoadDetails flag and no list.
        /// </summary>
        private Task LoadData_Final() => LoadDataAsync(isLoadDetails, null);
        /// <summary>
        /// Same as LoadData_Final but hands over the current detail list, or null when _cls is
        /// null.
        /// </summary>
        private Task LoadData_Life() => LoadDataAsync(isLoadDetails, _cls?.ListAnbarGardaniDet);
        /// <summary>
        /// Forces false and no list whatever isLoadDetails holds.
        /// </summary>
        private Task LoadData_New() => LoadDataAsync(false, null);
    }
}
