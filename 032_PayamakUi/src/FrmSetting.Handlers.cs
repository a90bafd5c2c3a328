/*
 * Event handlers for a settings dialog with separate sections for notification sounds, the program
 * font, GSM and message options, and a dial-up modem port. Checkbox and radio handlers enable or
 * disable the controls of their section. Save handlers write the controls' values through the
 * static PayamakSettings and CLSDialUp setters, then close the dialog with OK, while exit handlers
 * close it with Cancel. The modem handlers open a TelvebexPhone on a serial port to test it.
 * Exceptions are caught in each handler and logged to Serilog with an empty message, so a failed
 * save shows nothing to the user and leaves the dialog open.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Timers;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom.Cache;
using PayamakUi.Forms.FRMOthers;
using PayamakDAL;
using PayamakSettings;
using Serilog;
using Tele;
using Timer = System.Timers.Timer;

namespace PayamakUi
{
    public partial class FrmSetting : CacheBaseForm
    {
        private void BtnSave_Sound_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler returns without saving when the button is disabled or hidden, so
                // only a live, visible button stores the sound settings.
                if (BtnSave_Sound.Enabled == false || BtnSave_Sound.Visible == false)
                    return;

                // The four paths and four play flags are stored one after another from the
                // matching textboxes and checkboxes, in the order send, receive, call, delivery.
                Sound.SetPathSendAsync(Txt_Send.Text);
                Sound.SetPathRecieveAsync(Txt_Recieve.Text);
                Sound.SetPathCallAsync(Txt_Call.Text);
                Sound.SetPathDeliveryAsync(Txt_Delivery.Text);

                Sound.SetIsPlaySendAsync(Chb_Send.Checked);
                Sound.SetIsPlayRecieve(Chb_Recieve.Checked);
                Sound.SetIsPlayCallAsync(Chb_Call.Checked);
                Sound.SetIsPlaydeliveryAsync(Chb_Delivery.Checked);
                MessageBox.Show("تنظیمات با موفقیت ثبت شد", "پیغام سیستم",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                // Setting DialogResult to OK before Close lets the code that opened this dialog
                // tell a save apart from the Cancel result set by the exit handlers.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void RBtnSms_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Both this handler and CheckBoxcall_CheckedChanged write LblMsg and TxtMsg, so
                // the last event to fire decides their state. Unchecking CheckBoxcall disables
                // them even while RBtnSms is checked, and checking it again enables them whatever
                // RBtnSms holds.
                if (RBtnSms.Checked)
                {
                    LblMsg.Enabled = true;
                    TxtMsg.Enabled = true;
                }
                else
                {
                    LblMsg.Enabled = false;
                    TxtMsg.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void CheckBoxSMS_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The template label, its caption and TxtTem follow the SMS checkbox together, so
                // the template can only be edited while SMS is ticked.
                if (CheckBoxSMS.Checked)
                {
                    LblTemp.Enabled = true;
                    LblTemplate.Enabled = true;
                    TxtTem.Enabled = true;
                }
                else
                {
                    LblTemp.Enabled = false;
                    LblTemplate.Enabled = false;
                    TxtTem.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void CheckBoxcall_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The call checkbox controls the whole message group: both radio buttons plus the
                // message label and textbox are enabled or disabled as one.
                if (CheckBoxcall.Checked)
                {
                    LblMsg.Enabled = true;
                    RBtnCall.Enabled = true;
                    TxtMsg.Enabled = true;
                    RBtnSms.Enabled = true;
                }
                else
                {
                    LblMsg.Enabled = false;
                    RBtnCall.Enabled = false;
                    TxtMsg.Enabled = false;
                    RBtnSms.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void CHBGSM_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The whole Gb_Setting group box takes its enabled state from the checkbox, which
                // also enables or disables every control inside it.
                Gb_Setting.Enabled = CHBGSM.Checked;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BtnExitFont_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void BTNSelectFont_Click(object sender, EventArgs e)
        {
            try
            {
                // The stored program font is read first, but this value is replaced as soon as the
                // dialog returns OK; if the dialog is cancelled nothing on the form changes.
                var fontPortProgram = await PayamakSettings.Font.GetFontProgramAsync();

                if (FontDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The in-memory font setting is changed right away, yet it is only written out
                    // later by BtnSave_Click_1. Leaving with an exit button therefore keeps the
                    // new font in memory without persisting it.
                    PayamakSettings.Font._FontProgram = FontDialog1.Font;
                    fontPortProgram = FontDialog1.Font;

                    // Each preview label is drawn in the chosen font and then shows one of its
                    // properties. Bold and italic appear as a yes or no word, and the size appears
                    // as the float Size, for example 9.75.
                    LBLPreviwe.Font = fontPortProgram;
                    LBLFontBold.Font = fontPortProgram;
                    LBLFontItalic.Font = fontPortProgram;
                    LBLFontName.Font = fontPortProgram;
                    LBLFontSize.Font = fontPortProgram;

                    LBLFontBold.Text = fontPortProgram.Bold ? "بلی" : "خیر";
                    LBLFontItalic.Text = fontPortProgram.Italic ? "بلی" : "خیر";
                    LBLFontName.Text = fontPortProgram.Name;
                    LBLFontSize.Text = fontPortProgram.Size.ToString();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void BtnSave_Click_1(object sender, EventArgs e)
        {
            try
            {
                if (BtnSave.Enabled == false || BtnSave.Visible == false)
                    return;

                // The font is saved from LBLPreviwe rather than from the dialog, so the preview
                // label carries the chosen font from BTNSelectFont_Click to this step.
                await PayamakSettings.Font.SetFontProgramAsync(LBLPreviwe.Font);
                MessageBox.Show("تنظیمات با موفقیت ثبت شد.", "پیغام سیستم",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BtnExitFont_Click_1(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BtnExitDial_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BtnAutoPort_Click(object sender, EventArgs e)
        {
            try
            {
                // With no ports in the list the scan does nothing and no progress window is shown.
                if (CMBPortNumberDial.Items.Count > 0)
                {
                    // The progress window is given the port count so it can track the loop, and it
                    // shows the port currently being probed.
                    var prg = new FRMProgress(ContextGuid, CMBPortNumberDial.Items.Count);
                    prg.Show(this);
                    for (int i = 0; i <= CMBPortNumberDial.Items.Count - 1; i++)
                    {
                        // Each list item is prefixed with "Com", so an item of 3 is probed as
                        // "Com3".
                        string PortNumber = "Com" + CMBPortNumberDial.Items[i];
                        // The speed is parsed from the selected item again on every pass. If no
                        // speed is selected, SelectedItem is null and the exception is caught by
                        // the outer handler, which ends the scan.
                        int Speed = int.Parse(CMBSpeedPortDial.SelectedItem.ToString());

                        prg.PortNumber = PortNumber;
                        prg.Refresh();

                        try
                        {
                            // Each probe opens the port with 8 data bits, one stop bit, no parity
                            // and no handshake. The trailing 3 is passed to TelvebexPhone as
                            // given.
                            TelvebexPhone telephone = new TelvebexPhone(PortNumber, Speed, 8, StopBits.One, Parity.None,
                                Handshake.None,
                                3);
                            // A message box appears for every port whose modem answers, so two
                            // responding ports produce two messages during one scan.
                            if (telephone.Connect())
                            {
                                MessageBox.Show("مودم با مدل " + telephone.Model + " بر روی پورت شماره " +
                                                telephone.Port +
                                                "شناسایی شد", "پیغام سیستم",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                            }

                            telephone.Disconnect();
                        }
                        catch (Exception exception)
                        {
                            // This inner catch logs a failing port and lets the loop continue with
                            // the next one. If Connect throws, the Disconnect call above is
                            // skipped for that port.
                            Log.Error(exception, "");
                        }
                    }

                    prg.Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BtnSaveDial_Click(object sender, EventArgs e)
        {
            try
            {
                if (BtnSaveDial.Enabled == false || BtnSaveDial.Visible == false)
                    return;

                // Port and speed are checked only when dial-up auto-connect is ticked; otherwise
                // only the unticked flag is stored, in the else branch.
                if (ChbContactDial.Checked)
                {
                    if (CMBPortNumberDial.SelectedIndex == -1)
                    {
                        MessageBox.Show("شماره پورت انتخاب نشده است", "خطا",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }

                    if (CMBSpeedPortDial.SelectedIndex == -1)
                    {
                        MessageBox.Show("سرعت انتخاب نشده است", "خطا",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }

                    string PortNumber = "com" + CMBPortNumberDial.SelectedItem;
                    int Speed = int.Parse(CMBSpeedPortDial.SelectedItem.ToString());
                    // The connection test only shows a success or error message. The settings
                    // below are saved whether or not Connect succeeded.
                    TelvebexPhone telephone = new TelvebexPhone(PortNumber, Speed, 8, StopBits.One, Parity.None, Handshake.None,
                        3);
                    if (telephone.Connect())
                    {
                        MessageBox.Show("مودم شناسایی شد", "پیغام سیستم",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        MessageBox.Show("خطا در برقراری ارتباط", "خطا",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    }

                    telephone.Disconnect();
                    // The port number comes from the combo text with the "COM" prefix removed and
                    // trimmed, so "COM3" becomes 3 and a plain "3" also becomes 3. It is stored as
                    // a short.
                    CLSDialUp.SetNumberPort(short.Parse(CMBPortNumberDial.Text.ToString().Replace("COM", "").Trim()));
                    CLSDialUp.SetSpeedPort(long.Parse(CMBSpeedPortDial.Text.ToString()));
                    CLSDialUp.SetAutoConnect(ChbContactDial.Checked);
                    CLSDialUp.SetIsAutoAnswer(ChbAnswerDial.Checked);

                    // The numeric value is turned into a string and parsed as an int. A value of 3
                    // becomes "3" and then 3, which works while the control shows no decimal
                    // places.
                    CLSDialUp.SetNumberAnswerAuto(int.Parse(NumericUpDown1.Value.ToString()));

                    MessageBox.Show("تنظیمات با موفقیت ثبت شد.", "پیغام سیستم",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // In this branch the checkbox is unticked, so only auto-connect is stored as
                    // false. The stored port, speed and auto-answer values stay as they were.
                    CLSDialUp.SetAutoConnect(ChbContactDial.Checked);
                    MessageBox.Show("تنظیمات با موفقیت ثبت شد.", "پیغام سیستم",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void ChbContactDial_CheckedChanged(object sender, EventArgs e)
        {
            // The dial-up group box follows the auto-connect checkbox, which also enables or
            // disables the port, speed and answer controls inside it.
            GroupBoxDialUP.Enabled = ChbContactDial.Checked;
        }

        private async void FrmSetting_Load(object sender, EventArgs e)
        {
            // The form's fields are filled by LoadDataAsync after the form loads. Because the
            // handler is async void, the load event returns before that work completes.
            await LoadDataAsync();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The _isDisposed flag makes repeated Dispose calls do nothing, so components and
                // the base form are disposed once.
                if (_isDisposed) return;

                _isDisposed = true;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
