/*
 * A settings form that reads stored values from the PayamakSettings groups (CLSSMS, Db, CLSDialUp,
 * Sound, Answer, Font) into its controls in LoadDataAsync, and writes a subset of them back in
 * BTN_Save_Click_1. The serial port names that LoadDataAsync lists feed both port combo boxes,
 * which Save and BTNAutoDetect_Click then use to build mCore.SMS modem connections. Save stores
 * the schedule values first. When the GSM box is checked, it connects to the modem and must
 * succeed before the port settings are stored and the GSM engine is started. Several checkboxes
 * enable or disable panels that hold related controls, and the form's own key handler adds Escape,
 * F5 and Enter shortcuts.
 */
using PayamakDAL.Entity;
using System;
using  System.Windows.Forms;

namespace PayamakUi
{
    public partial class FrmSetting : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// The KeyDown handler is attached before InitializeComponent runs. contextGuid goes to the
        /// base form and is later read back as ContextGuid when the progress form is opened.
        /// </summary>
        public FrmSetting(string contextGuid) : base(contextGuid)
        {
            KeyDown += FRMSetting_KeyDown;
            InitializeComponent();
        }

        private bool _isDisposed;
        /// <summary>
        /// Hides the base property with new, so the flag is seen only through a FrmSetting-typed
        /// reference; through a base-typed reference the base value is read. The result is true
        /// when either the base form reports disposal or _isDisposed is set.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        private System.Threading.CancellationTokenSource _tokenSaveDb;

        private System.ComponentModel.IContainer components;
        internal DevComponents.DotNetBar.TabControl TabControl1;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel1;
        internal DevComponents.DotNetBar.TabItem TabItem1;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel2;
        internal DevComponents.DotNetBar.TabItem TabItem2;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
        internal DevComponents.DotNetBar.ButtonX BtnSave_Sound;
        internal DevComponents.DotNetBar.ButtonX BtnExit_Sound;
        internal System.Windows.Forms.GroupBox Gb_Sound;
        internal DevComponents.DotNetBar.Controls.GroupPanel Gp_setting;
        internal DevComponents.DotNetBar.ButtonX BTN_Save;
        internal DevComponents.DotNetBar.ButtonX BTN_Exit;
        internal System.Windows.Forms.GroupBox Gb_Setting;
        /// <summary>
        /// Holds baud rates as plain numeric text; Save turns that text into an mCore.BaudRate
        /// member by prefixing "BaudRate" and also parses it as a long.
        /// </summary>
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMB_PortSpeed;
        internal DevComponents.Editors.ComboItem ComboItem1;
        internal DevComponents.Editors.ComboItem ComboItem11;
        internal DevComponents.Editors.ComboItem ComboItem3;
        internal DevComponents.Editors.ComboItem ComboItem7;
        internal DevComponents.Editors.ComboItem ComboItem8;
        internal DevComponents.Editors.ComboItem ComboItem12;
        internal DevComponents.Editors.ComboItem ComboItem4;
        internal DevComponents.Editors.ComboItem ComboItem2;
        internal DevComponents.Editors.ComboItem ComboItem9;
        internal DevComponents.Editors.ComboItem ComboItem13;
        internal DevComponents.Editors.ComboItem ComboItem5;
        internal DevComponents.Editors.ComboItem ComboItem10;
        internal DevComponents.Editors.ComboItem ComboItem14;
        internal DevComponents.Editors.ComboItem ComboItem6;
        /// <summary>
        /// Items hold bare port numbers with the "COM" prefix removed, so code that opens a port
        /// adds a prefix back.
        /// </summary>
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMB_PortNumber;
        /// <summary>
        /// Shows the dial-up auto-answer count read from CLSDialUp.
        /// </summary>
        internal System.Windows.Forms.NumericUpDown NumericUpDown1;
        internal System.Windows.Forms.Label LabelX2;
        internal System.Windows.Forms.Label LabelX1;
        internal DevComponents.DotNetBar.Controls.CheckBoxX Cb_AutoAnswer;
        internal DevComponents.DotNetBar.Controls.CheckBoxX Cb_AutoConnect;
        internal DevComponents.DotNetBar.Controls.GroupPanel Gp_Delivery;
        internal DevComponents.DotNetBar.Controls.GroupPanel Gp_Call;
        internal DevComponents.DotNetBar.Controls.GroupPanel Gp_Recieve;
        internal DevComponents.DotNetBar.Controls.GroupPanel Gp_Send;
        internal DevComponents.DotNetBar.ButtonX Btnplay_Delivery;
        internal DevComponents.DotNetBar.ButtonX BtnPlay_Call;
        internal DevComponents.DotNetBar.ButtonX BtnPlay_Send;
        internal DevComponents.DotNetBar.ButtonX Btn_call;
        internal DevComponents.DotNetBar.ButtonX Btn_Recieve;
        internal DevComponents.DotNetBar.ButtonX Btn_Send;
        internal DevComponents.DotNetBar.ButtonX BtnPlay_Recieve;
        internal DevComponents.DotNetBar.ButtonX Btn_Delivery;
        internal DevComponents.DotNetBar.Controls.TextBoxX Txt_Delivery;
        internal DevComponents.DotNetBar.Controls.TextBoxX Txt_Call;
        internal DevComponents.DotNetBar.Controls.TextBoxX Txt_Recieve;
        internal DevComponents.DotNetBar.Controls.TextBoxX Txt_Send;
        internal DevComponents.DotNetBar.Controls.CheckBoxX Chb_Delivery;
        internal DevComponents.DotNetBar.Controls.CheckBoxX Chb_Call;
        internal DevComponents.DotNetBar.Controls.CheckBoxX Chb_Recieve;
        internal System.Windows.Forms.RadioButton RBtnSms;
        internal DevComponents.DotNetBar.Controls.CheckBoxX Chb_Send;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel3;
        internal DevComponents.DotNetBar.TabItem TabItem3;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel7;
        internal DevComponents.DotNetBar.ButtonX BTNAutoDetect;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel4;
        internal DevComponents.DotNetBar.TabItem TabItem4;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel4;
        internal DevComponents.DotNetBar.Controls.GroupPanel PNLDialup;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CheckBoxcall;
        internal DevComponents.DotNetBar.ButtonX BtnAccept;
        internal DevComponents.DotNetBar.ButtonX BtnExit;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CheckBoxSMS;
        internal System.Windows.Forms.Label LblTemplate;
        internal System.Windows.Forms.Label LblMsg;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtTem;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtMsg;
        internal System.Windows.Forms.Label LblTemp;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CHBGSM;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CHBDeliver;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel6;
        internal DevComponents.DotNetBar.TabItem TabItem6;
        internal DevComponents.DotNetBar.PanelEx PanelEx3;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal System.Windows.Forms.Label LBLFontItalic;
        internal System.Windows.Forms.Label Label8;
        internal System.Windows.Forms.Label LBLFontBold;
        internal System.Windows.Forms.Label Label6;
        internal System.Windows.Forms.Label LBLFontSize;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Label LBLFontName;
        internal System.Windows.Forms.Label Label2;
        internal DevComponents.DotNetBar.ButtonX BTNSelectFont;
        internal System.Windows.Forms.Label LBLPreviwe;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel9;
        internal System.Windows.Forms.FontDialog FontDialog1;
        internal DevComponents.DotNetBar.ButtonX BtnSave;
        internal DevComponents.DotNetBar.ButtonX BtnExitFont;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel7;
        internal DevComponents.DotNetBar.TabItem TabItem7;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel10;
        internal DevComponents.DotNetBar.ButtonX BtnSaveDial;
        internal DevComponents.DotNetBar.ButtonX BtnExitDial;
        /// <summary>
        /// Enabled only while ChbContactDial is checked, as set at the end of LoadDataAsync.
        /// </summary>
        internal System.Windows.Forms.GroupBox GroupBoxDialUP;
        internal DevComponents.DotNetBar.ButtonX BtnAutoPort;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMBSpeedPortDial;
        internal DevComponents.Editors.ComboItem ComboItem29;
        internal DevComponents.Editors.ComboItem ComboItem30;
        internal DevComponents.Editors.ComboItem ComboItem31;
        internal DevComponents.Editors.ComboItem ComboItem32;
        internal DevComponents.Editors.ComboItem ComboItem33;
        internal DevComponents.Editors.ComboItem ComboItem34;
        internal DevComponents.Editors.ComboItem ComboItem35;
        internal DevComponents.Editors.ComboItem ComboItem36;
        internal DevComponents.Editors.ComboItem ComboItem37;
        internal DevComponents.Editors.ComboItem ComboItem38;
        internal DevComponents.Editors.ComboItem ComboItem39;
        internal DevComponents.Editors.ComboItem ComboItem40;
        internal DevComponents.Editors.ComboItem ComboItem41;
        internal DevComponents.Editors.ComboItem ComboItem42;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMBPortNumberDial;
        internal System.Windows.Forms.Label LabelX8;
        internal System.Windows.Forms.Label LabelX9;
        internal DevComponents.DotNetBar.Controls.CheckBoxX ChbAnswerDial;
        internal DevComponents.DotNetBar.Controls.CheckBoxX ChbContactDial;
        internal System.Windows.Forms.Label LabelX4;
        internal System.Windows.Forms.RadioButton RBtnCall;
        /// <summary>
        /// Holds the auto-answer file controls and is enabled only while Cb_AutoAnswer is checked.
        /// </summary>
        internal System.Windows.Forms.Panel Panel1;
        internal DevComponents.DotNetBar.ButtonX BTN_File;
        /// <summary>
        /// Displays the chosen auto-answer file path; Save stores this text as the auto-answer file
        /// only on the GSM branch.
        /// </summary>
        internal System.Windows.Forms.Label LBL_AutoAnswer;
        internal System.Windows.Forms.Label LabelX6;
        internal System.Windows.Forms.Label LabelX5;
        internal DevComponents.DotNetBar.Controls.CheckBoxX ChbHolidays;
        internal System.Windows.Forms.Label LabelX11;
        internal System.Windows.Forms.Label LabelX10;
        /// <summary>
        /// Hour1/Min1 and Hour2/Min2 hold the start and end of the SMS sending window; Save
        /// combines each pair with today's date.
        /// </summary>
        internal System.Windows.Forms.NumericUpDown Hour2;
        internal System.Windows.Forms.OpenFileDialog OFD;
        internal System.Windows.Forms.NumericUpDown Min2;
        internal System.Windows.Forms.NumericUpDown Hour1;
        internal System.Windows.Forms.NumericUpDown Min1;
        internal System.Windows.Forms.Label LabelX7;
        internal System.Windows.Forms.GroupBox GroupBox2;
        internal System.Windows.Forms.Label LabelX12;
        /// <summary>
        /// Sent-count value; Save converts it from decimal through its string form to an int.
        /// </summary>
        internal System.Windows.Forms.NumericUpDown CountSent;
        internal System.Windows.Forms.Label LabelX15;
        internal System.Windows.Forms.Label LabelX14;
        internal System.Windows.Forms.GroupBox GroupBox4;
        internal System.Windows.Forms.Label LabelX13;
        internal System.Windows.Forms.Label LabelX16;
        internal System.Windows.Forms.GroupBox GroupBox3;


        /// <summary>
        /// اعمال تنظیمات
        /// </summary>
        private async System.Threading.Tasks.Task LoadDataAsync(System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            // Every step awaits in sequence inside one try. An exception at any step is logged and
            // skips all later steps, so controls after the failing step keep their previous
            // values.
            try
            {
                // Defaults set before loading; they remain if a later awaited call throws before
                // the stored values are applied.
                CHBGSM.Checked = false;
                ChbHolidays.Checked = true;
                // Each port name is added only if it contains "COM"; the match is case-sensitive.
                foreach (var comName in System.IO.Ports.SerialPort.GetPortNames())
                {
                    if (comName.Contains("COM"))
                    {
                        // Strips "COM" and the lowercase letters c, i and o, so "COM3" becomes
                        // "3". The same text goes into both the GSM and the dial-up combo boxes,
                        // and the Items lists are not cleared before adding.
                        CMB_PortNumber.Items.Add(comName.ToString().Replace("COM", "").Replace("c", "").Replace("i", "").Replace("o", ""));
                        CMBPortNumberDial.Items.Add(comName.ToString().Replace("COM", "").Replace("c", "").Replace("i", "").Replace("o", ""));
                    }
                }
                // NumericUpDown.Value throws ArgumentOutOfRangeException when a stored value is
                // outside the control's Minimum–Maximum range, which ends the loading sequence.
                ChbHolidays.Checked = await PayamakSettings.CLSSMS.GetHolidaySmsEnableAsync();
                CountSent.Value = await PayamakSettings.CLSSMS.GetCountSentAsync();
                // Only the hour and minute of the stored DateTime are used; the getter is awaited
                // again for the minute.
                Hour1.Value = (await PayamakSettings.CLSSMS.GetSmsFromTimeAsync()).Hour;
                Hour2.Value = (await PayamakSettings.CLSSMS.GetSmsToTimeAsync()).Hour;
                Min1.Value = (await PayamakSettings.CLSSMS.GetSmsFromTimeAsync()).Minute;
                Min2.Value = (await PayamakSettings.CLSSMS.GetSmsToTimeAsync()).Minute;
                // Save requires SelectedIndex to be other than -1, so this text must match one of
                // the port items added above for a selection to exist when GSM is on.
                CMB_PortNumber.Text = (await PayamakSettings.Db.GetNumberPortAsync()).ToString();
                CMB_PortSpeed.Text = (await PayamakSettings.Db.GetBaudRateAsync()).ToString();
                Cb_AutoAnswer.Checked = await PayamakSettings.Db.GetIsAutoAnswerAsync();
                Cb_AutoConnect.Checked = await PayamakSettings.Db.GetAutoConnectAsync();
                // GsmEnable is read as a plain property, unlike the awaited getters around it.
                CHBGSM.Checked = PayamakSettings.CLSSMS.GsmEnable;
                CHBDeliver.Checked = await PayamakSettings.CLSSMS.GetDeliveryEnableAsync(); ;
                LBL_AutoAnswer.Text = await PayamakSettings.Db.GetAutoAnswerFileAsync();
                // Mirrors the auto-answer flag onto Panel1, the same rule
                // CBAutoAnswer_CheckedChanged applies when the box changes.
                Panel1.Enabled = await PayamakSettings.Db.GetIsAutoAnswerAsync();
                CMBPortNumberDial.Text = (await PayamakSettings.CLSDialUp.GetNumberPortAsync()).ToString();
                CMBSpeedPortDial.Text = (await PayamakSettings.CLSDialUp.GetSpeedPortAsync()).ToString();
                ChbAnswerDial.Checked = await PayamakSettings.CLSDialUp.GetIsAutoAnswerAsync();
                ChbContactDial.Checked = await PayamakSettings.CLSDialUp.GetAutoConnectAsync();
                NumericUpDown1.Value = await PayamakSettings.CLSDialUp.GetNumberAnswerAutoAsync();
                // Set here from the stored value and set again at the end from
                // ChbContactDial.Checked, which holds the value loaded two lines earlier.
                GroupBoxDialUP.Enabled = await PayamakSettings.CLSDialUp.GetAutoConnectAsync();
                Txt_Call.Text = await PayamakSettings.Sound.GetPathCallAsync();
                Txt_Delivery.Text = await PayamakSettings.Sound.GetPathDeliveryAsync();
                Txt_Recieve.Text = await PayamakSettings.Sound.GetPathRecieveAsync();
                Txt_Send.Text = await PayamakSettings.Sound.GetPathSendAsync();
                Chb_Call.Checked = await PayamakSettings.Sound.GetIsPlayCallAsync();
                Chb_Delivery.Checked = await PayamakSettings.Sound.GetIsPlaydeliveryAsync();
                Chb_Recieve.Checked = await PayamakSettings.Sound.GetIsPlayRecieveAsync();
                Chb_Send.Checked = await PayamakSettings.Sound.GetIsPlaySendAsync();
                CheckBoxcall.Checked = await PayamakSettings.Answer.GetIsCallAsync();
                CheckBoxSMS.Checked = await PayamakSettings.Answer.GetIsMsgAsync();
                RBtnCall.Checked = await PayamakSettings.Answer.GetIsByCallAsync();
                RBtnSms.Checked = await PayamakSettings.Answer.GetIsByMsgAsync();
                TxtMsg.Text = await PayamakSettings.Answer.GetTemplateCallAsync();
                TxtTem.Text = await PayamakSettings.Answer.GetTemplateMsgAsync();
                // The stored program font is applied to the preview label, the font dialog and the
                // four value labels, so they render in that font. The bold and italic labels show
                // one of two fixed strings depending on the flag.
                var Font = await PayamakSettings.Font.GetFontProgramAsync();
                LBLFontBold.Text = Font.Bold ? "بلی" : "خیر";
                LBLFontItalic.Text = Font.Italic ? "بلی" : "خیر";
                LBLFontName.Text = Font.Name;
                LBLFontSize.Text = Font.Size.ToString();

                LBLPreviwe.Font = Font;
                FontDialog1.Font = Font;
                LBLFontBold.Font = Font;
                LBLFontItalic.Font = Font;
                LBLFontName.Font = Font;
                LBLFontSize.Font = Font;
                GroupBoxDialUP.Enabled = ChbContactDial.Checked;
                // The GSM port settings group is usable only while the GSM checkbox is checked.
                Gb_Setting.Enabled = CHBGSM.Checked;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Keeps Panel1 enabled in step with the auto-answer checkbox when the user toggles it.
        /// </summary>
        private void CBAutoAnswer_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                Panel1.Enabled = Cb_AutoAnswer.Checked;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Creates a new OpenFileDialog on each click rather than using the OFD field. On OK the
        /// chosen path is shown in LBL_AutoAnswer; on cancel the label keeps its text.
        /// </summary>
        private void BTNFile_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                var oFd = new System.Windows.Forms.OpenFileDialog();
                if (oFd.ShowDialog() == DialogResult.OK)
                {
                    LBL_AutoAnswer.Text = oFd.FileName;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #region " Events "

        /// <summary>
        /// Escape closes the form with DialogResult.Cancel, and F5 triggers the GSM save button.
        /// Enter sends a Tab keystroke so focus moves to the next control instead of the key
        /// reaching the focused control.
        /// </summary>
        private void FRMSetting_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                System.Windows.Forms.Keys key = e.KeyCode;
                if (key == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else if (key == Keys.F5)
                {
                    // Save_Click checks Enabled and Visible itself, so this shortcut cannot save
                    // through a disabled or hidden button.
                    BTN_Save.PerformClick();
                }
                else if (key == Keys.Return)
                {
                    SendKeys.Send("{Tab}");
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion

        #region " Static setting "


        private void BtnExit_Sound_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Closes the form with DialogResult.Cancel without writing anything.
        /// </summary>
        private void BTN_Exit_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Stores the holiday flag, the time window and the sent count before any GSM check. If a
        /// later GSM check fails, those values are already written and the form stays open. The
        /// dial-up, sound, answer and font controls are not written by this handler.
        /// </summary>
        private async void BTN_Save_Click_1(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Needed because the F5 shortcut calls PerformClick, so the handler can be reached
                // even when the button is unavailable.
                if (BTN_Save.Enabled == false || BTN_Save.Visible == false)
                {
                    return;
                }

                await PayamakSettings.CLSSMS.SetHolidaySmsEnableAsync(ChbHolidays.Checked);
                // Builds text in the form year/month/day hour:minute from today's date and parses
                // it with the current culture. For example, Hour1 = 8 and Min1 = 5 give "…/… 8:5",
                // which parses to 08:05 today. Only the hour and minute are read back when
                // loading.
                DateTime Date1 = Convert.ToDateTime(DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString() + " " + Hour1.Value.ToString() + ":" + Min1.Value.ToString());
                DateTime Date2 = Convert.ToDateTime(DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString() + " " + Hour2.Value.ToString() + ":" + Min2.Value.ToString());
                await PayamakSettings.CLSSMS.SetSmsFromTimeAsync(Date1);
                await PayamakSettings.CLSSMS.SetSmsToTimeAsync(Date2);
                // For example, a value of 25 becomes "25" and then 25.
                await PayamakSettings.CLSSMS.SetCountSentAsync(int.Parse(CountSent.Value.ToString()));
                if (CHBGSM.Checked == true)
                {
                    // Both combo boxes must have a selection; otherwise an error box is shown and
                    // nothing further is written.
                    if (CMB_PortNumber.SelectedIndex == -1)
                    {
                        MessageBox.Show("شماره پورت انتخاب نشده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }
                    if (CMB_PortSpeed.SelectedIndex == -1)
                    {
                        MessageBox.Show("سرعت انتخاب نشده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }
                    // The test connection uses "COM" plus the bare port number, even parity, eight
                    // data bits and no flow control. The baud rate comes from the enum member
                    // named "BaudRate" plus the trimmed speed text, so "115200" becomes
                    // BaudRate115200. Enum.Parse throws when no such member exists, and that
                    // exception is logged by the outer catch.
                    var single = new mCore.SMS()
                    {
                        Port = "COM" + CMB_PortNumber.SelectedItem.ToString(),
                        Parity = mCore.Parity.Even,
                        DisableCheckPIN = true,
                        DataBits = mCore.DataBits.Eight,
                        FlowControl = mCore.FlowControl.None,
                        BaudRate = (mCore.BaudRate)Enum.Parse(typeof(mCore.BaudRate), "BaudRate" + CMB_PortSpeed.Text.Trim())
                    };
                    // If the modem does not answer, an error is shown and none of the port,
                    // auto-answer, auto-connect, delivery or GSM values are stored.
                    if (!single.Connect())
                    {
                        MessageBox.Show("مودم شناسایی نشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }
                    // Shows the reported modem model and port. The test connection is closed
                    // before the settings are stored and the GSM engine is started.
                    string b11 = "مودم با مدل " + single.Model + " بر روی پورت شماره " + single.Port + "شناسایی شد";
                    MessageBox.Show(b11, "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    single.Disconnect();
                    // The port is stored from the combo text with any "COM" removed and parsed as
                    // a short; the speed is parsed as a long. Non-numeric text throws and is
                    // logged, leaving the later settings unwritten.
                    await PayamakSettings.Db.SetNumberPortAsync(short.Parse(CMB_PortNumber.Text.ToString().Replace("COM", "").Trim()));
                    await PayamakSettings.Db.SetBaudRateAsync(long.Parse(CMB_PortSpeed.Text.ToString()));
                    await PayamakSettings.Db.SetAutoAnswerFileAsync(LBL_AutoAnswer.Text);
                    await PayamakSettings.Db.SetAutoConnectAsync(Cb_AutoConnect.Checked);
                    await PayamakSettings.Db.SetIsAutoAnswerAsync(Cb_AutoAnswer.Checked);
                    PayamakSettings.CLSSMS.GsmEnable = CHBGSM.Checked;
                    await PayamakSettings.CLSSMS.SetDeliveryEnableAsync(CHBDeliver.Checked);
                    // Runs only after every GSM-related value above has been stored.
                    Classes.Process.StartGSMEngine();
                    string b10 = "تنظیمات با موفقیت ثبت شد.";
                    MessageBox.Show(b10, "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // With GSM off, only the GsmEnable flag is written; the port, speed,
                    // auto-answer, auto-connect and delivery values keep their stored values.
                    PayamakSettings.CLSSMS.GsmEnable = CHBGSM.Checked;
                    string b10 = "تنظیمات با موفقیت ثبت شد.";
                    MessageBox.Show(b10, "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    DialogResult = DialogResult.OK;
                    Close();
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Closes the form with DialogResult.Cancel without writing anything.
        /// </summary>
        private void BTNExit_DB_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns true for a blank or whitespace-only string without opening a connection. A null
        /// string throws at Trim and so returns false. A failed open or a cancelled token is logged
        /// and returns false. On success the connection is opened and closed again, and using
        /// disposes it on every path.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> TestConnectionAsync(string ConnectionString, System.Threading.CancellationToken token)
        {
            try
            {
                using (var cn = new System.Data.SqlClient.SqlConnection(ConnectionString))
                {
                    if (string.IsNullOrEmpty(ConnectionString.Trim()))
                    {
                        return true;
                    }
                    await cn.OpenAsync(token);
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }

        #endregion
        #region " Tab Send "
        /// <summary>
        /// Replaces the send sound path with whatever LoadFromFile returns.
        /// </summary>
        private void Btn_Send_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Txt_Send.Text = LoadFromFile();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private string LoadFromFile()
        {
            return "";
        }

        /// <summary>
        /// An empty path does nothing. SoundPlayer loads and plays the file asynchronously; a
        /// missing file or a file that is not a wave file throws, and the error is logged.
        /// </summary>
        private void BtnPlay_Send_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Txt_Send.Text))
                {
                    return;
                }
                System.Media.SoundPlayer S = new System.Media.SoundPlayer(Txt_Send.Text);
                S.Play();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
        #endregion

        #region " Tab Recieve "

        /// <summary>
        /// Same play pattern as the send sound, using the receive path.
        /// </summary>
        private void BtnPlay_Recieve_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Txt_Recieve.Text))
                {
                    return;
                }
                System.Media.SoundPlayer S = new System.Media.SoundPlayer(Txt_Recieve.Text);
                S.Play();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }




        #endregion

        #region " Tab Call "

        /// <summary>
        /// Same play pattern as the send sound, using the call path.
        /// </summary>
        private void BtnPlay_Call_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Txt_Call.Text))
                {
                    return;
                }
                System.Media.SoundPlayer S = new System.Media.SoundPlayer(Txt_Call.Text);
                S.Play();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
        #endregion

        #region " Tab Delivery "

        /// <summary>
        /// Same play pattern as the send sound, using the delivery path.
        /// </summary>
        private void Btnplay_Delivery_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Txt_Delivery.Text))
                {
                    return;
                }
                System.Media.SoundPlayer S = new System.Media.SoundPlayer(Txt_Delivery.Text);
                S.Play();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }


        #endregion

        #region " Tab Sound "

        /// <summary>
        /// Replaces the receive sound path with LoadFromFile's result.
        /// </summary>
        private void Btn_Recieve_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Txt_Recieve.Text = LoadFromFile();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }


        /// <summary>
        /// Replaces the call sound path with LoadFromFile's result.
        /// </summary>
        private void Btn_call_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Txt_Call.Text = LoadFromFile();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Replaces the delivery sound path with LoadFromFile's result.
        /// </summary>
        private void Btn_Delivery_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Txt_Delivery.Text = LoadFromFile();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion

        #region " Auto Detect "

        /// <summary>
        /// Probes every listed port in turn on the handler's thread and reports each modem found.
        /// It does not select or store the detected port, and when the port list is empty it does
        /// nothing.
        /// </summary>
        private void BTNAutoDetect_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (CMB_PortNumber.Items.Count > 0)
                {
                    // The progress form is given the number of ports, and its PortNumber is
                    // updated before each probe.
                    var oFRM = new Forms.FRMOthers.FRMProgress(ContextGuid, CMB_PortNumber.Items.Count);
                    oFRM.Show(this);
                    for (int i = 0, loopTo = CMB_PortNumber.Items.Count - 1; i <= loopTo; i++)
                    {
                        var sms = new mCore.SMS();
                        oFRM.PortNumber = "Com" + CMB_PortNumber.Items[i].ToString();
                        try
                        {
                            // The port name is "Com" plus the bare number, for example "Com3". The
                            // Replace removes only lowercase "com", so "Com3" reaches SerialPort
                            // unchanged.
                            sms.Port = "Com" + CMB_PortNumber.Items[i].ToString();
                            var serialPort = new System.IO.Ports.SerialPort(sms.Port.Replace("com", ""), 115200);
                            // A quick open and close at 115200; a port that cannot be opened is
                            // skipped with continue, before any modem connection is attempted.
                            serialPort.Open();
                            serialPort.Close();
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        // Uses fixed settings at 115200 baud with a 500 timeout, independent of
                        // the speed chosen in CMB_PortSpeed.
                        sms.Parity = mCore.Parity.Even;
                        sms.DisableCheckPIN = true;
                        sms.DataBits = mCore.DataBits.Eight;
                        sms.FlowControl = mCore.FlowControl.None;
                        sms.BaudRate = mCore.BaudRate.BaudRate115200;
                        sms.Timeout = 500L;
                        try
                        {
                            // Each port that connects shows its own message box, so two modems
                            // produce two boxes. A failure on one port is logged and the loop goes
                            // on to the next.
                            if (sms.Connect())
                            {
                                string b11 = "مودم با مدل " + sms.Model + " بر روی پورت شماره " + sms.Port + "شناسایی شد";
                                MessageBox.Show(b11, "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                                sms.Disconnect();
                            }
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion


    }
}
