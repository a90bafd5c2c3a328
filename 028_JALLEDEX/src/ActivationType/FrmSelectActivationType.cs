/*
 * Lets the user pick an activation method with three radio buttons and saves the choice through
 * CLSRegistry. Each radio change recomputes a numeric type of 1, 2 or 3. OK with type 2 first runs
 * the digital code dialog and saves its serial, then saves the type. Callers read Type after the
 * dialog closes, where 0 means cancelled or nothing chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using Serilog;

namespace JALLEDEX.ActivationType
{
    public class FrmSelectActivationType : Form
    {
        private IContainer components;
        internal Button BTN_Cancel;
        internal Button BTN_OK;
        internal Label Label1;
        internal RadioButton RBHardware;
        internal RadioButton RBSoftware;
        internal RadioButton RBDemo;

        public FrmSelectActivationType()
        {
            InitializeComponent();
        }

        // فیلد کد فعالسازی دیجیتال
        private string _lKSerialDigital = string.Empty;

        private void BTN_OK_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfoWithValue<string> returnedValue = new ReturnedSaveFuncInfoWithValue<string>();
            try {
                // Types other than 2 go straight to saving LKType, including 0 when no radio
                // button was checked.
                if (_type == 2)
                {
                    JALLEDEX.ActivationType.FrmDigitalCode frm = new JALLEDEX.ActivationType.FrmDigitalCode();
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        _lKSerialDigital = frm.Serial;
                        // ذخیره کد فعالسازی در رجیستری
                        CLSRegistry.WriteLKForErrorHandler("LKSerial", _lKSerialDigital);
                    }
                    else
                    {
                        // A cancelled digital dialog resets the type and writes nothing. Because
                        // BTN_OK's DialogResult is OK, WinForms still closes this form with OK, so
                        // callers must rely on Type being 0.
                        _type = 0;
                        return;
                    }
                }
                // ذخیره نوع فعالسازی در رجیستری
                CLSRegistry.WriteLKForErrorHandler("LKType", _type.ToString());
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex) {
                Log.Error(ex,"");
                returnedValue.AddReturnedValue(ex);
            }
        }

        /// <summary>
        /// All three radios share one CheckedChanged handler, which fires for the button being
        /// unchecked and for the one being checked. Reading the current Checked states means the
        /// last call leaves the selected one's value: hardware 1, digital 2, demo 3.
        /// </summary>
        private void SetType() {
            try {
                if (RBHardware.Checked)
                {
                    _type = 1;
                }
                else if (RBSoftware.Checked)
                {
                    _type = 2;
                }
                else if (RBDemo.Checked)
                {
                    _type = 3;
                }
            } catch (Exception ex) {
                Log.Error(ex,"");
            }
        }

        private void RBHardware_CheckedChanged(object sender, EventArgs e)
        {
            try {
                SetType();
            } catch (Exception ex) {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Read after the dialog closes; it is also settable, so a caller can preset the value OK
        /// saves when no radio is changed.
        /// </summary>
        public short Type {
            get { return _type; }
            set { _type = value; }
        }

        private short _type = 0;

        private void BTN_Cancel_Click(object sender, EventArgs e)
        {
            try {
                // Clearing the type tells the caller nothing was chosen.
                _type = 0;
                DialogResult = DialogResult.Cancel;
                Close();
            } catch (Exception ex) {
                Log.Error(ex,"");
            }
        }

        private void FrmSelectActivationType_Load(object sender, EventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            BTN_Cancel = new Button();
            BTN_OK = new Button();
            Label1 = new Label();
            RBHardware = new RadioButton();
            RBSoftware = new RadioButton();
            RBDemo = new RadioButton();
            SuspendLayout();
            //
            // BTN_Cancel
            //
            BTN_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTN_Cancel.DialogResult = DialogResult.Cancel;
            BTN_Cancel.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            BTN_Cancel.Image = Resources.Resources._stop;
            BTN_Cancel.ImageAlign = ContentAlignment.MiddleLeft;
            BTN_Cancel.Location = new Point(12, 182);
            BTN_Cancel.Name = "BTN_Cancel";
            BTN_Cancel.Size = new Size(113, 43);
            BTN_Cancel.TabIndex = 9;
            BTN_Cancel.Text = "انصراف";
            BTN_Cancel.TextAlign = ContentAlignment.MiddleRight;
            BTN_Cancel.UseVisualStyleBackColor = true;
            BTN_Cancel.Click += new EventHandler(BTN_Cancel_Click);
            //
            // BTN_OK
            //
            BTN_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTN_OK.DialogResult = DialogResult.OK;
            BTN_OK.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            BTN_OK.Image = Resources.Resources.accept1;
            BTN_OK.ImageAlign = ContentAlignment.MiddleLeft;
            BTN_OK.Location = new Point(131, 182);
            BTN_OK.Name = "BTN_OK";
            BTN_OK.Size = new Size(113, 43);
            BTN_OK.TabIndex = 8;
            BTN_OK.Text = "تائید";
            BTN_OK.TextAlign = ContentAlignment.MiddleRight;
            BTN_OK.UseVisualStyleBackColor = true;
            BTN_OK.Click += new EventHandler(BTN_OK_Click);
            //
            // Label1
            //
            Label1.AutoSize = true;
            Label1.Font = new Font("B Titr", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            Label1.ForeColor = Color.Red;
            Label1.Location = new Point(51, 9);
            Label1.Name = "Label1";
            Label1.RightToLeft = RightToLeft.Yes;
            Label1.Size = new Size(316, 33);
            Label1.TabIndex = 7;
            Label1.Text = "لطفا نوع فعالسازی نرم افزار را انتخاب نمایید";
            //
            // RBHardware
            //
            RBHardware.AutoSize = true;
            RBHardware.Font = new Font("B Mitra", 12f, FontStyle.Bold, GraphicsUnit.Point, 178);
            RBHardware.Location = new Point(218, 59);
            RBHardware.Name = "RBHardware";
            RBHardware.Size = new Size(190, 28);
            RBHardware.TabIndex = 10;
            RBHardware.Text = "فعالسازی با قفل سخت افزاری";
            RBHardware.UseVisualStyleBackColor = true;
            RBHardware.CheckedChanged += new EventHandler(RBHardware_CheckedChanged);
            //
            // RBSoftware
            //
            RBSoftware.AutoSize = true;
            RBSoftware.Font = new Font("B Mitra", 12f, FontStyle.Bold, GraphicsUnit.Point, 178);
            RBSoftware.Location = new Point(248, 93);
            RBSoftware.Name = "RBSoftware";
            RBSoftware.Size = new Size(160, 28);
            RBSoftware.TabIndex = 11;
            RBSoftware.Text = "فعالسازی با قفل دیجیتال";
            RBSoftware.UseVisualStyleBackColor = true;
            RBSoftware.CheckedChanged += new EventHandler(RBHardware_CheckedChanged);
            //
            // RBDemo
            //
            RBDemo.AutoSize = true;
            RBDemo.Font = new Font("B Mitra", 12f, FontStyle.Bold, GraphicsUnit.Point, 178);
            RBDemo.Location = new Point(243, 127);
            RBDemo.Name = "RBDemo";
            RBDemo.Size = new Size(165, 28);
            RBDemo.TabIndex = 12;
            RBDemo.Text = "فعالسازی نسخه آزمایشی";
            RBDemo.UseVisualStyleBackColor = true;
            RBDemo.CheckedChanged += new EventHandler(RBHardware_CheckedChanged);
            //
            // FrmSelectActivationType
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(420, 239);
            Controls.Add(RBDemo);
            Controls.Add(RBSoftware);
            Controls.Add(RBHardware);
            Controls.Add(BTN_Cancel);
            Controls.Add(BTN_OK);
            Controls.Add(Label1);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmSelectActivationType";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "انتخاب روش فعالسازی";
            Load += new EventHandler(FrmSelectActivationType_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
