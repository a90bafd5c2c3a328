/*
 * Shows one received cheque in a small right-to-left dialog and writes edited fields back to it.
 * The constructor lays out a two-column grid of caption and control pairs. It fills the four text
 * boxes from the cheque and shows price, due date and status as read-only labels. The save handler
 * copies the trimmed text into that same cheque object and saves it. The dialog closes only when
 * the save reports no error.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using FormCustom;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Check.Check
{
    /// <summary>
    /// The detail of a first-period (اول دوره) received cheque, opened from the cheque window:
    /// its number, bank, account number and description can be corrected and saved; OK means saved.
    /// </summary>
    public class FRMCheckA2reDetail : AccountingBaseForm
    {
        private readonly ReceptionCheckBusiness _cheque;
        private readonly TextBox _number = new TextBox { Width = 220 };
        private readonly TextBox _bank = new TextBox { Width = 220 };
        private readonly TextBox _hesabNum = new TextBox { Width = 220 };
        private readonly TextBox _description = new TextBox { Width = 220, Multiline = true, Height = 60 };

        public IMenuAccess Access { get; }

        public FRMCheckA2reDetail(string contextGuid, ReceptionCheckBusiness cheque, IMenuAccess access) : base(contextGuid)
        {
            _cheque = cheque;
            Access = access;
            Text = Utilities.GetTranslate("چک اول دوره");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            // Each call adds a caption and then its control, and with ColumnCount 2 each pair
            // shares one row, in call order.
            void Row(string title, Control c)
            {
                grid.Controls.Add(new Label { Text = Utilities.GetTranslate(title), AutoSize = true });
                grid.Controls.Add(c);
            }
            Row("شماره", _number);
            Row("بانک", _bank);
            Row("شماره حساب", _hesabNum);
            // A null cheque shows 0, and N0 groups digits with no decimals.
            Row("مبلغ", new Label { Text = $"{cheque?.Price ?? 0:N0}", AutoSize = true });
            Row("تاریخ سررسید", new Label { Text = cheque == null ? "" : PacketParser.Calendar.MiladiToShamsi(cheque.Date), AutoSize = true });
            Row("وضعیت", new Label { Text = cheque == null ? "" : Utilities.GetDisplay(cheque.Status), AutoSize = true });
            Row("شرح", _description);
            var save = new Button { Text = Utilities.GetTranslate("ثبت"), AutoSize = true };
            // Setting DialogResult on this button lets it close the form with Cancel without its
            // own click handler.
            var cancel = new Button { Text = Utilities.GetTranslate("انصراف"), AutoSize = true, DialogResult = DialogResult.Cancel };
            grid.Controls.Add(save);
            grid.Controls.Add(cancel);
            Controls.Add(grid);
            CancelButton = cancel;
            _number.Text = cheque?.Number;
            _bank.Text = cheque?.BankName;
            _hesabNum.Text = cheque?.HesabNum;
            _description.Text = cheque?.Description;
            // With no cheque there is nothing to write to, so save stays disabled, and the handler
            // below relies on this because it dereferences _cheque.
            save.Enabled = cheque != null;
            save.Click += async (s, e) =>
            {
                try
                {
                    // The cheque object is changed before saving, so a failed save leaves it
                    // edited in memory while the dialog stays open.
                    _cheque.Number = _number.Text.Trim();
                    _cheque.BankName = _bank.Text.Trim();
                    _cheque.HesabNum = _hesabNum.Text.Trim();
                    _cheque.Description = _description.Text.Trim();
                    var res = await _cheque.SaveAsync(system);
                    if (res.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(res);
                        return;
                    }
                    DialogResult = DialogResult.OK;
                    Close();
                }
                catch (Exception ex)
                {
                    // An exception is only logged, so the dialog stays open and no message is
                    // shown.
                    Log.Error(ex, "");
                }
            };
        }
    }
}
