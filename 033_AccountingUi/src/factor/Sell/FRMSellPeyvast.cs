/*
 * A dialog that asks for an attachment number and stores it on a list of orders. On load it fills
 * the numeric box with OrderBusiness.NextAttachmentNoAsync. Clicking OK, or pressing F5, or
 * pressing Enter in the box, sends the list and the number to
 * OrderBusiness.UpdateAttachmentNoAsync. Errors gathered in a ReturnedSaveFuncInfo are shown and
 * the dialog stays open; otherwise it closes with OK. Escape or Cancel closes it with Cancel. A
 * FormClosed handler disposes the form, and Dispose unhooks that handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Setting;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor.Sell
{
    public partial class FRMSellPeyvast : AccountingBaseForm
    {
        public FRMSellPeyvast(string contextGuid, System.Collections.Generic.List<Guid> _lstGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                FormClosed += FRMSellPeyvast_FormClosed;
                // Only the reference is stored. The list is read when OK is clicked.
                lstGuid = _lstGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMSellPeyvast_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Dispose removes this handler before it frees the components.
            Dispose(true);
        }

        public void FRMSellPeyvast_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F5)
                {
                    BTNOK.PerformClick();
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    BTNCancel.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void BTNCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async void BTNOK_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null list and an empty list both fail here, because ?.Any() gives null for a
                // null list, and null is not equal to true.
                if (lstGuid?.Any() != true)
                {
                    res.AddError(Utilities.GetTranslate("فاکتورهای انتخاب شده معتبر نمی باشد"));
                    // The finally block still runs after this return. It sees the error, shows the
                    // message, and leaves the dialog open.
                    return;
                }

                // The box's Maximum is 999999999, so the cast to int cannot overflow.
                res.AddReturnedValue(await OrderBusiness.UpdateAttachmentNoAsync(ContextGuid, lstGuid,
                    (int)TXTPeyvast.Value));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is put into res so the finally block reports it instead of closing
                // with OK.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // When there is an error the dialog stays open, so the user can change the number
                // and try again.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        public void TXTPeyvast_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter in the box goes down the same path as F5 and the OK button.
                if (e.KeyCode == Keys.Return)
                {
                    BTNOK.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void FRMSellPeyvast_Load(object sender, EventArgs e)
        {
            try
            {
                int i = await OrderBusiness.NextAttachmentNoAsync(ContextGuid);
                // A value outside the box's range makes NumericUpDown throw. The catch below then
                // leaves the box at its previous value.
                TXTPeyvast.Value = i;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
