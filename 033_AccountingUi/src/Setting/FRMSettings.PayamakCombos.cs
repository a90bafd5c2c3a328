/*
 * Two combo-box handlers enable or disable message controls depending on whether the selected
 * index maps to PayamakSendStatus.Disable. Two button handlers open FrmMessageParser with the
 * current text and a template list, and copy the edited message back only when the dialog returns
 * OK. Each handler logs any exception through Serilog instead of letting it propagate.
 */
namespace AccountingUi.Setting;

using System;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;
using EntityCache.Business;

public partial class FrmSettings
{
    private void cmbForosh_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // The item order in the combo must match the enum values, because the index is cast
            // through short straight to PayamakSendStatus; with no selection, the index -1 is cast
            // the same way.
            var Selected = (PayamakSendStatus)(short)cmbForosh.SelectedIndex;

            TXTPayamak_SellMessage.Enabled = Selected != PayamakSendStatus.Disable;
            button5.Enabled = Selected != PayamakSendStatus.Disable;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void butManage_Click(object sender, EventArgs e)
    {
        try
        {
            // The dialog gets the order template list, and cancelling leaves the text box
            // unchanged.
            var ctlFra = new FrmMessageParser(ContextGuid, TXTMessage_Manage.Text,OrderBusiness.GetSmsTemplateList());
            if (ctlFra.ShowDialog(this) == DialogResult.OK)
                TXTMessage_Manage.Text = ctlFra.Message;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void button6_Click(object sender, EventArgs e)
    {
        try
        {
            // This works the same as butManage_Click, but uses the PardakhtBusiness templates for
            // the payment text.
            var ctlFra = new FrmMessageParser(ContextGuid, TXTPayamak_Payment.Text,PardakhtBusiness.GetSmsTemplateList());
            if (ctlFra.ShowDialog(this) == DialogResult.OK)
                TXTPayamak_Payment.Text = ctlFra.Message;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void cmbPayamakPardakht_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // The same index-to-enum mapping switches all four payment controls together.
            var Selected = (PayamakSendStatus)(short)cmbPayamakPardakht.SelectedIndex;
            TXTPayamak_Payment.Enabled = Selected != PayamakSendStatus.Disable;
            CBTXTPayamak_PaymentADD.Enabled = Selected != PayamakSendStatus.Disable;
            CBPayamak_PaymentEdit.Enabled = Selected != PayamakSendStatus.Disable;
            button6.Enabled = Selected != PayamakSendStatus.Disable;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
}
