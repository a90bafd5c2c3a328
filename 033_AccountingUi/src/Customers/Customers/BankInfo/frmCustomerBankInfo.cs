/*
 * Lets the user pick a bank by hand: every EnBank value except None is offered in a drop-down
 * list, and OK stores the chosen one in Bank and closes with OK, while Cancel closes with Bank
 * left as None.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom;
using PacketParser.Entities;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers.BankInfo
{
    /// <summary>
    /// Picks the bank of a customer's account by hand when it could not be told from the card number
    /// or IBAN; OK leaves the choice in Bank.
    /// </summary>
    public class frmCustomerBankInfo : AccountingBaseForm
    {
        private readonly ComboBox cmbBank;

        /// <summary>
        /// Stays None unless OK is pressed with a bank selected, so callers should check the dialog
        /// result or None before using it.
        /// </summary>
        public EnBank Bank { get; private set; } = EnBank.None;

        public frmCustomerBankInfo(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetDialogLook(this, "انتخاب بانک", 320, 100, clientArea: true);

            cmbBank = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(12, 12),
                Width = 296,
                DisplayMember = "Value",
                ValueMember = "Key"
            };
            // The items are key/value pairs so that SelectedValue gives back the enum itself while
            // the list shows its display text; None is left out, so it can never be chosen.
            cmbBank.DataSource = Enum.GetValues(typeof(EnBank)).Cast<EnBank>()
                .Where(p => p != EnBank.None)
                .Select(p => new System.Collections.Generic.KeyValuePair<EnBank, string>(p, Utilities.GetDisplay(p)))
                .ToList();
            Controls.Add(cmbBank);

            var btnOk = new Button { Text = Utilities.GetTranslate("تایید"), Location = new Point(12, 52), Size = new Size(140, 34) };
            var btnCancel = new Button { Text = Utilities.GetTranslate("انصراف"), Location = new Point(168, 52), Size = new Size(140, 34), DialogResult = DialogResult.Cancel };
            btnOk.Click += (s, e) =>
            {
                // With no selection, OK does nothing and the dialog stays open.
                if (cmbBank.SelectedValue is EnBank bank)
                {
                    Bank = bank;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            // Enter presses OK and Escape presses Cancel, which closes through its DialogResult
            // without touching Bank.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }
    }
}
