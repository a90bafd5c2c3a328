/*
 * Asks for a number and stores it as the attachment number of every order in lstGuid. Load fills
 * the box from NextAttachmentNoAsync. F5, and Enter inside the box, trigger OK; Escape triggers
 * Cancel. OK rejects a null or empty lstGuid. Otherwise it sends the list and the whole-number
 * value to UpdateAttachmentNoAsync. It then either shows the collected errors and stays open, or
 * closes with OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using static PacketParser.Utilities;
using FormCustom.Cache;

#pragma warning disable CS8602

namespace AccountingUi.factor.Sell;

public partial class FRMSellPeyvast : CacheBaseForm
{
    public void FRMSellPeyvast_KeyDown(object? sender, System.Windows.Forms.KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == System.Windows.Forms.Keys.F5)
            {
                BTNOK.PerformClick();
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                BTNCancel.PerformClick();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void BTNCancel_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public async void BTNOK_Click(object sender, EventArgs e)
    {
        // Gathers the guard error, the update result or any exception, so finally decides in one
        // place whether to show errors or close.
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (lstGuid?.Any() != true)
            {
                res.AddError(GetTranslate("فاکتورهای انتخاب شده معتبر نمی باشد"));
                // Returning still runs finally, which finds this error, shows it and leaves the
                // form open.
                return;
            }

            // The cast drops any fraction. The box's range, 0 to 999999999, fits in int.
            res.AddReturnedValue(await OrderBusiness.UpdateAttachmentNoAsync(ContextGuid, lstGuid, (int) TXTPeyvast.Value));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }
    }

    public void TXTPeyvast_KeyDown(object? sender, System.Windows.Forms.KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return) BTNOK.PerformClick();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async void FRMSellPeyvast_Load(object sender, EventArgs e)
    {
        try
        {
            var nextAttachmentNo = await OrderBusiness.NextAttachmentNoAsync(ContextGuid);
            // A value outside 0..999999999 makes this setter throw. The exception is logged and
            // the box keeps its previous value.
            TXTPeyvast.Value = nextAttachmentNo;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
}
