/*
 * Shows the progress of a restore in a fixed dialog with the same flow as the backup dialog.
 * Setting PerCent moves the bar and disables the button, and reaching 100 swaps in the success
 * text and starts a one-second timer. Each tick counts down on a re-enabled exit button until the
 * form closes. A key press after completion closes with OK, the button closes with Cancel, and
 * losing focus closes the form without setting a result.
 */
using FormCustom;
using PacketParser;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ProgressBar = System.Windows.Forms.ProgressBar;
using Timer = System.Windows.Forms.Timer;
using Serilog;

namespace AccountingUi.Setting.Connection
{

    public class FRMRestore : AccountingBaseForm
	{
		private int _PerCent;
        internal ProgressBar ProgressBar1;
        internal Label Label1;
        internal Button Button1;
        internal Timer Timer1;
        internal PictureBox PictureBox1;
        private IContainer components;

        private int PerCent
        {
            get
            {
                try
                {
                    return _PerCent;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return 0;
                }
            }
            set
            {
                try
                {
                    _PerCent = value;
                    // ProgressBar1 keeps its default 0 to 100 range, so any other value throws
                    // here and is logged, after _PerCent has already taken it.
                    ProgressBar1.Value = value;
                    Application.DoEvents();
                    Button1.Enabled = false;
                    if (value == 100)
                    {
                        Label1.Text = PacketParser.Utilities.GetTranslate("بازگردانی اطلاعات با موفقیت انجام شد");
                        Timer1.Enabled = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Countdown value shown on the button; it is decremented after the zero check, so the
        /// display runs from 20 down to 0 and the form closes on the twenty-first tick.
        /// </summary>
        private int Timer1_Tick_i = 20;

        public FRMRestore(string contextGuid): base(contextGuid)
        {
            InitializeComponent();
        }

        private void FRMRestore_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Until PerCent reaches 100 key presses are ignored; with KeyPreview set, keys
                // reach this handler before the focused control sees them.
                if (PerCent == 100)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMRestore_Load(object sender, EventArgs e)
        {
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMRestore_LostFocus(object sender, EventArgs e)
        {
            Close();
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                Button1.Text = PacketParser.Utilities.GetTranslate("خروج  (") + Timer1_Tick_i.ToString() + ")";
                Button1.Enabled = true;
                PictureBox1.Image = AccountingUi.Properties.Resources.dialog_ok;
                if (Timer1_Tick_i == 0)
                {
                    Timer1.Enabled = false;
                    Close();
                    Dispose();
                }

                Timer1_Tick_i -= 1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components != null)
                {
                    // components owns Timer1, so disposing it also stops and releases the
                    // countdown timer.
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            ProgressBar1 = new ProgressBar();
            Label1 = new Label();
            Button1 = new Button();
            Timer1 = new Timer(components);
            PictureBox1 = new PictureBox();
            ((ISupportInitialize)PictureBox1).BeginInit();
            SuspendLayout();
            //
            // ProgressBar1
            //
            ProgressBar1.Location = new Point(8, 103);
            ProgressBar1.Name = "ProgressBar1";
            ProgressBar1.Size = new Size(390, 32);
            ProgressBar1.TabIndex = 0;
            //
            // Label1
            //
            Label1.BackColor = Color.Transparent;
            Label1.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 178);
            Label1.ForeColor = Color.MediumBlue;
            Label1.Location = new Point(167, 44);
            Label1.Name = "Label1";
            Label1.Size = new Size(231, 28);
            Label1.TabIndex = 1;
            Label1.Text = "[در حال بازگردانی اطلاعات ...]";
            //
            // Button1
            //
            Button1.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 178);
            Button1.Location = new Point(8, 141);
            Button1.Name = "Button1";
            Button1.Size = new Size(390, 31);
            Button1.TabIndex = 2;
            Button1.Text = "[لغو]";
            Button1.UseVisualStyleBackColor = true;
            Button1.Click += Button1_Click;
            //
            // Timer1
            //
            Timer1.Interval = 1000;
            Timer1.Tick += Timer1_Tick;
            //
            // PictureBox1
            //
            PictureBox1.BackColor = Color.Transparent;
            PictureBox1.Image = AccountingUi.Properties.Resources.Wait_2;
            PictureBox1.Location = new Point(12, 7);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new Size(105, 95);
            PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 3;
            PictureBox1.TabStop = false;
            //
            // FRMRestore
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(410, 179);
            Controls.Add(PictureBox1);
            Controls.Add(Button1);
            Controls.Add(Label1);
            Controls.Add(ProgressBar1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMRestore";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[بازگردانی]";
            Load += FRMRestore_Load;
            KeyDown += FRMRestore_KeyDown;
            LostFocus += FRMRestore_LostFocus;
            ((ISupportInitialize)PictureBox1).EndInit();
            ResumeLayout(false);
        }
    }
}
