/*
 * Builds its label, text box and two buttons in code. Enter and Escape press OK and Cancel, and
 * each button's DialogResult closes the dialog with that result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using FormCustom;

namespace AccountingUi.SanadUi.Dialogs
{
    /// <summary>
    /// Asks for a voucher number (the voucher whose lines the import dialog copies); OK hands it on in Number.
    /// </summary>
    public class FRMSanadNO : AccountingBaseForm
    {
        private readonly TextBox txtNumber = new TextBox { Location = new Point(12, 36), Width = 200 };

        public IMenuAccess Access { get; }

        /// <summary>
        /// The text is only trimmed, not checked here, and the caller turns it into a number.
        /// </summary>
        public string Number => txtNumber.Text.Trim();

        public FRMSanadNO(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            // Setting DialogResult on the button is what closes the modal dialog, so no click
            // handler is needed.
            var ok = new Button { Text = "تایید", Location = new Point(12, 70), Width = 95, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "انصراف", Location = new Point(117, 70), Width = 95, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Text = "شماره سند", Location = new Point(12, 12), AutoSize = true }, txtNumber, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(224, 106);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "شماره سند";
        }
    }
}
