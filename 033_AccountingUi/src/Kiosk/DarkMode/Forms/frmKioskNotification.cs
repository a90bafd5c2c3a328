/*
 * Shows a modal message with a row of buttons built from a MessageBoxButton value. Each button
 * carries its own DialogResult, so pressing one closes the window and the caller of ShowDialog
 * gets that result.
 */
using FormCustom;
using Serilog;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    /// <summary>
    /// The kiosk's message window, in the dark look of its other screens: the message and the
    /// buttons that the given MessageBoxButton names (OK, OK/Cancel, Yes/No, Yes/No/Cancel); the
    /// button pressed is the DialogResult.
    /// </summary>
    public partial class frmKioskNotification : AccountingBaseForm
    {
        public frmKioskNotification(string contextGuid, string message, MessageBoxButton buttons) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                lblMessage.Text = message;
                // YesNoCancel goes to the default branch and gets three buttons, and so does any
                // other value.
                switch (buttons)
                {
                    case MessageBoxButton.OK:
                        AddButton("تایید", System.Windows.Forms.DialogResult.OK);
                        break;
                    case MessageBoxButton.OKCancel:
                        AddButton("تایید", System.Windows.Forms.DialogResult.OK);
                        AddButton("انصراف", System.Windows.Forms.DialogResult.Cancel);
                        break;
                    case MessageBoxButton.YesNo:
                        AddButton("بله", System.Windows.Forms.DialogResult.Yes);
                        AddButton("خیر", System.Windows.Forms.DialogResult.No);
                        break;
                    default:
                        AddButton("بله", System.Windows.Forms.DialogResult.Yes);
                        AddButton("خیر", System.Windows.Forms.DialogResult.No);
                        AddButton("انصراف", System.Windows.Forms.DialogResult.Cancel);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the window can still open, possibly with the
                // message but fewer buttons.
                Log.Error(ex, "");
            }
        }

        private void AddButton(string text, System.Windows.Forms.DialogResult result)
        {
            // Setting DialogResult on the button is what closes the modal window on click, so no
            // Click handler is needed.
            var button = new Button
            {
                Text = text,
                DialogResult = result,
                Size = new Size(120, 40),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(253, 171, 6),
                ForeColor = Color.Black
            };
            // Buttons appear in pnlButtons in the order AddButton is called.
            pnlButtons.Controls.Add(button);
            // Enter presses the first button added: OK for OK and OKCancel, Yes for the other two
            // sets.
            if (AcceptButton == null) AcceptButton = button;
            // Escape presses the last Cancel or No button added. With Yes/No/Cancel, Cancel
            // replaces No here, and a plain OK window has no cancel button.
            if (result == System.Windows.Forms.DialogResult.Cancel || result == System.Windows.Forms.DialogResult.No)
                CancelButton = button;
        }
    }
}
