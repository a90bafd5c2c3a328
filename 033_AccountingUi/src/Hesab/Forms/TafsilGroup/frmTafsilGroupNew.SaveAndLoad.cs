/*
 * Backs the group entry form's save, Moein picker and load handlers. Saving awaits SaveDataAsync
 * and gathers either its result or a caught exception into one ReturnedSaveFuncInfo, which the
 * finally block then inspects. Picking a Moein cancels any pending UI refresh, stores the chosen
 * guid on both lstMoeinguid and _currentObject, then refreshes the UI. Loading focuses the name
 * box before awaiting LoadDataAsync.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PacketParser.Entities;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : FormCustom.AccountingBaseForm
    {

        #region -----Method-----

        private  async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            // Because the handler is async void, a second click during the await could start
            // another save, and the disabled button blocks that.
            if (!btn_sabt.Enabled) return;
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                btn_sabt.Enabled = false;

                res.AddReturnedValue(await SaveDataAsync());
                return;
            }
            catch (Exception ex)
            {
            	// The exception is logged and folded into res so the finally block handles success
            	// and failure in one place.
            	PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
                return;
            }
            finally
            {
                btn_sabt.Enabled = true;

	            // On error the form stays open after showing the messages, and only a clean save
	            // closes it with OK.
	            if (res.HasError)
	            {
                     await this.ShowReturnedSavedFuncInfoAsync(res);

                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        #endregion

        private async void btnMoeinSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Cancelling the previous source drops any earlier refresh still running. The new
                // source also cancels itself after 60000 ms.
                _updateUiToken?.Cancel();
                _updateUiToken = new System.Threading.CancellationTokenSource(60000);
                var cancelToken = _updateUiToken.Token;

                var moeinForm = new FRMKolMoein(base.ContextGuid, true, "", false, null, null);
                if (moeinForm.ShowDialog() == DialogResult.OK)
                {
                    // The list is replaced rather than appended, so it always holds just the
                    // latest selection.
                    lstMoeinguid = new List<Guid>() { moeinForm.SelectedMoeinGuid };

                    _currentObject.SetMoeinGuid(moeinForm.SelectedMoeinGuid);

                    await UpdateUiAsync(cancelToken);
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void label2_Click(object sender, EventArgs e)
        {
        }

        private async void frmTafsilGroupNew_Load(object sender, EventArgs e)
        {
            try
            {
                this.TXTName.Focus();
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex , "");
            }
        }
    }
}
