/*
 * Shows up to five error or warning messages from a ReturnedSaveFuncInfo in a fixed-size modal
 * dialog, and reports the user's choice through DialogResult. The constructor picks which buttons
 * appear from a MessageBoxButtons value. It then fills the five label and picture slots, errors
 * first and warnings after, and disables continuing whenever an error was shown. Each button
 * handler maps its click to one DialogResult value, which the caller reads after ShowDialog
 * returns.
 */
using System;
using DevComponents.DotNetBar;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceUI.Properties;
using FormCustom;

namespace TimeAttendanceUI.Validators
{
    public class FrmShowErrorMessage : Form
    {
        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        private ButtonX btnReturn;
        private LabelX LblMessage1;
        private LabelX LblMessage5;
        private LabelX LblMessage4;
        private LabelX LblMessage3;
        private LabelX LblMessage2;
        private LabelX LblCountErrors;
        private LabelX labelX1;
        private PictureBox pictureBox5;
        private PictureBox pictureBox4;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private ButtonX btnAbort;
        private ButtonX btnCancel;
        private LabelX lblMessage;
        private ButtonX btnContinue;

        /// <summary>
        /// Any exception while filling the slots is logged and swallowed, so the dialog can still
        /// open with only some slots filled.
        /// </summary>
        public FrmShowErrorMessage(ReturnedSaveFuncInfo pList, MessageBoxButtons boxButtons)
        {
            InitializeComponent();
            // The designer text "text" is cleared so that slots which receive no message show
            // blank.
            LblMessage1.Text = "";
            LblMessage2.Text = "";
            LblMessage3.Text = "";
            LblMessage4.Text = "";
            LblMessage5.Text = "";

            // OK hides every action button; for the other layouts only btnAbort depends on the
            // value being AbortRetryIgnore.
            if (boxButtons == MessageBoxButtons.OK)
            {
                btnReturn.Visible = btnAbort.Visible = btnCancel.Visible = false;
                btnContinue.Visible = false;
            }

            if (boxButtons != MessageBoxButtons.AbortRetryIgnore)
            {
                btnAbort.Visible = false;
            }
            try
            {
                bool hasError = false;
                int iError = 0;
                int iWarn = 0;

                // Each pass fills at most one slot, taking errors before warnings. With 2 errors
                // and 4 warnings, slots 1-2 get the errors and slots 3-5 get warnings 1-3, so the
                // fourth warning is never shown.
                for (int i = 0; i < 5; i++)
                {

                    LabelX lbl;
                    PictureBox pic;
                    switch (i)
                    {
                        case 0:
                            lbl = LblMessage1;
                            pic = pictureBox1;
                            break;
                        case 1:
                            lbl = LblMessage2;
                            pic = pictureBox2;
                            break;
                        case 2:
                            lbl = LblMessage3;
                            pic = pictureBox3;
                            break;
                        case 3:
                            lbl = LblMessage4;
                            pic = pictureBox4;
                            break;
                        case 4:
                            lbl = LblMessage5;
                            pic = pictureBox5;
                            break;
                        // Unreachable for i in 0..4; it only gives lbl and pic a definite
                        // assignment so the code compiles.
                        default:
                            lbl = LblMessage1;
                            pic = pictureBox1;
                            break;

                    }


                    //اول خطا 
                    if (pList.ErrorList.Count > iError)
                    {
                        lbl.Text = pList.ErrorList[iError];
                        iError++;
                        hasError = true;
                        pic.Image = Resources.Error;

                    }
                    // سپس هشدار 
                    else if (pList.WarningList.Count > iWarn)
                    {
                        lbl.Text = pList.WarningList[iWarn];
                        iWarn++;
                        pic.Image = Resources.Warning;
                    }

                }

                // Sums the error and information counts; warnings are not included in this number.
                LblCountErrors.Text = (pList.ErrorList.Count + pList.InformationList.Count).ToString();
                // True whenever ErrorList is non-empty, because the first pass of the loop always
                // takes an error if one exists.
                if (hasError)
                {
                    lblMessage.Text = "بدلیل وجود خطا امکان ادامه کار وجود ندارد";
                    btnContinue.Enabled = false;
                }
                else
                {
                    lblMessage.Text = "خطایی وجود ندارد. ولی تعدادی هشدار وجود دارد مایل به ادامه کار هستید؟";

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }





        }
        /// <summary>
        /// اصلاح داده ها
        /// </summary>
        private void btnReturn_Click(object sender, EventArgs e)
        {
            // Retry tells the caller the user wants to go back and correct the data.
            DialogResult = DialogResult.Retry; ;
        }
        /// <summary>
        /// ادامه با خطا ها
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            // Ignore means proceed despite warnings. It is reachable only when no error was shown,
            // since btnContinue is disabled otherwise.
            DialogResult = DialogResult.Ignore;
        }
        /// <summary>
        /// انصراف
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Wired to btnAbort; it returns Abort so the caller can cancel all remaining work rather
        /// than just this item.
        /// </summary>
        private void btnCancelAll_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
        }


        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion






        #region WindodsFormDesign
        /// <summary>
        /// Right-to-left layout and TopMost keep the dialog readable for its text and above other
        /// windows while it waits for a choice.
        /// </summary>
        private void InitializeComponent()
        {
            panelEx1 = new PanelEx();
            pictureBox5 = new PictureBox();
            pictureBox4 = new PictureBox();
            pictureBox3 = new PictureBox();
            pictureBox2 = new PictureBox();
            pictureBox1 = new PictureBox();
            btnAbort = new ButtonX();
            btnContinue = new ButtonX();
            btnCancel = new ButtonX();
            btnReturn = new ButtonX();
            LblMessage1 = new LabelX();
            LblCountErrors = new LabelX();
            labelX1 = new LabelX();
            lblMessage = new LabelX();
            LblMessage5 = new LabelX();
            LblMessage4 = new LabelX();
            LblMessage3 = new LabelX();
            LblMessage2 = new LabelX();
            panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(pictureBox5);
            panelEx1.Controls.Add(pictureBox4);
            panelEx1.Controls.Add(pictureBox3);
            panelEx1.Controls.Add(pictureBox2);
            panelEx1.Controls.Add(pictureBox1);
            panelEx1.Controls.Add(btnAbort);
            panelEx1.Controls.Add(btnContinue);
            panelEx1.Controls.Add(btnCancel);
            panelEx1.Controls.Add(btnReturn);
            panelEx1.Controls.Add(LblMessage1);
            panelEx1.Controls.Add(LblCountErrors);
            panelEx1.Controls.Add(labelX1);
            panelEx1.Controls.Add(lblMessage);
            panelEx1.Controls.Add(LblMessage5);
            panelEx1.Controls.Add(LblMessage4);
            panelEx1.Controls.Add(LblMessage3);
            panelEx1.Controls.Add(LblMessage2);
            panelEx1.DialogResult = DialogResult.Cancel;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(655, 305);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.Color = Color.FromArgb(255, 192, 128);
            panelEx1.Style.BackColor2.Color = Color.White;
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // pictureBox5
            // 
            pictureBox5.Location = new Point(609, 168);
            pictureBox5.Name = "pictureBox5";
            pictureBox5.Size = new Size(34, 33);
            pictureBox5.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox5.TabIndex = 8;
            pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            pictureBox4.Location = new Point(609, 129);
            pictureBox4.Name = "pictureBox4";
            pictureBox4.Size = new Size(34, 33);
            pictureBox4.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox4.TabIndex = 8;
            pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            pictureBox3.Location = new Point(609, 90);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new Size(34, 33);
            pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox3.TabIndex = 8;
            pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Location = new Point(609, 51);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(34, 33);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 8;
            pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Location = new Point(609, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(34, 33);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 8;
            pictureBox1.TabStop = false;
            // 
            // btnAbort
            // 
            btnAbort.AccessibleRole = AccessibleRole.PushButton;
            btnAbort.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnAbort.DialogResult = DialogResult.Cancel;
            btnAbort.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnAbort.Location = new Point(12, 246);
            btnAbort.Name = "btnAbort";
            btnAbort.Size = new Size(127, 49);
            btnAbort.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnAbort.TabIndex = 11;
            btnAbort.Text = "انصراف از همه";
            btnAbort.Click += btnCancelAll_Click;
            // 
            // btnContinue
            // 
            btnContinue.AccessibleRole = AccessibleRole.PushButton;
            btnContinue.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnContinue.DialogResult = DialogResult.Cancel;
            btnContinue.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnContinue.Location = new Point(278, 246);
            btnContinue.Name = "btnContinue";
            btnContinue.Size = new Size(127, 49);
            btnContinue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnContinue.TabIndex = 9;
            btnContinue.Text = "ادامه";
            btnContinue.Click += btnContinue_Click;
            // 
            // btnCancel
            // 
            btnCancel.AccessibleRole = AccessibleRole.PushButton;
            btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnCancel.Location = new Point(145, 246);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(127, 49);
            btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnCancel.TabIndex = 10;
            btnCancel.Text = "انصراف";
            btnCancel.Click += btnCancel_Click;
            // 
            // btnReturn
            // 
            btnReturn.AccessibleRole = AccessibleRole.PushButton;
            btnReturn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnReturn.DialogResult = DialogResult.Cancel;
            btnReturn.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnReturn.Location = new Point(411, 246);
            btnReturn.Name = "btnReturn";
            btnReturn.Size = new Size(139, 49);
            btnReturn.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            btnReturn.TabIndex = 8;
            btnReturn.Text = "برگشت و اصلاح خطاها";
            btnReturn.Click += btnReturn_Click;
            // 
            // LblMessage1
            // 
            LblMessage1.BackgroundStyle.Class = "";
            LblMessage1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblMessage1.Location = new Point(12, 12);
            LblMessage1.Name = "LblMessage1";
            LblMessage1.Size = new Size(591, 33);
            LblMessage1.TabIndex = 0;
            LblMessage1.Text = "text";
            // 
            // LblCountErrors
            // 
            LblCountErrors.BackgroundStyle.Class = "";
            LblCountErrors.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblCountErrors.ForeColor = Color.Red;
            LblCountErrors.Location = new Point(445, 207);
            LblCountErrors.Name = "LblCountErrors";
            LblCountErrors.Size = new Size(28, 33);
            LblCountErrors.TabIndex = 6;
            LblCountErrors.Text = "100";
            // 
            // labelX1
            // 
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX1.Location = new Point(479, 207);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(71, 33);
            labelX1.TabIndex = 5;
            labelX1.Text = "تعداد خطاها :";
            // 
            // lblMessage
            // 
            lblMessage.BackgroundStyle.Class = "";
            lblMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblMessage.ForeColor = Color.Maroon;
            lblMessage.Location = new Point(21, 207);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(418, 33);
            lblMessage.TabIndex = 7;
            lblMessage.Text = "بدلیل وجود خطا امکان ادامه کار وجود ندارد";
            lblMessage.TextAlignment = StringAlignment.Center;
            // 
            // LblMessage5
            // 
            LblMessage5.BackgroundStyle.Class = "";
            LblMessage5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblMessage5.Location = new Point(12, 168);
            LblMessage5.Name = "LblMessage5";
            LblMessage5.Size = new Size(591, 33);
            LblMessage5.TabIndex = 4;
            LblMessage5.Text = "text";
            // 
            // LblMessage4
            // 
            LblMessage4.BackgroundStyle.Class = "";
            LblMessage4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblMessage4.Location = new Point(12, 129);
            LblMessage4.Name = "LblMessage4";
            LblMessage4.Size = new Size(591, 33);
            LblMessage4.TabIndex = 3;
            LblMessage4.Text = "text";
            // 
            // LblMessage3
            // 
            LblMessage3.BackgroundStyle.Class = "";
            LblMessage3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblMessage3.Location = new Point(12, 90);
            LblMessage3.Name = "LblMessage3";
            LblMessage3.Size = new Size(591, 33);
            LblMessage3.TabIndex = 2;
            LblMessage3.Text = "text";
            // 
            // LblMessage2
            // 
            LblMessage2.BackgroundStyle.Class = "";
            LblMessage2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblMessage2.Location = new Point(12, 51);
            LblMessage2.Name = "LblMessage2";
            LblMessage2.Size = new Size(591, 33);
            LblMessage2.TabIndex = 1;
            LblMessage2.Text = "text";
            // 
            // FrmShowErrorMessage
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(655, 305);
            Controls.Add(panelEx1);
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmShowErrorMessage";
            RightToLeft = RightToLeft.Yes;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "نمایش خطا ها";
            TopMost = true;
            panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


    }
}
