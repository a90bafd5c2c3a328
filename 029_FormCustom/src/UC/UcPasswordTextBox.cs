/*
 * A password entry box with a picture that toggles masking and an optional label that rates the
 * typed password. Text changes are scored through CheckPasswordStrength only while that label is
 * visible. Each key press in the box is forwarded to an async OnKeyDown callback that the host
 * assigns. Handlers log exceptions instead of letting them escape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Properties;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace FormCustom.UC
{
    public class UcPasswordTextBox : UserControl
    {
        private IContainer components;
        private TextBox txtPass;
        private PictureBox picStatus;
        private Label lblStrength;

        public UcPasswordTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is a public delegate field, not an event, so assigning it replaces any earlier
        /// handler. The task it returns is awaited inside the key handler.
        /// </summary>
        public Func<object, KeyEventArgs, Task> OnKeyDown;

        public string Password
        {
            get => txtPass.Text;
            set => txtPass.Text = value;
        }

        public bool ShowStrength
        {
            get => lblStrength.Visible;
            set => lblStrength.Visible = value;
        }

        /// <summary>
        /// Hides the control's ForeColor so that setting it colors the typed text, not the user
        /// control.
        /// </summary>
        public new Color ForeColor
        {
            get => txtPass.ForeColor;
            set => txtPass.ForeColor = value;
        }

        private void picStatus_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is flipped first, and the image is then chosen from its new value, so
                // the icon always follows the current masking state.
                txtPass.UseSystemPasswordChar = !txtPass.UseSystemPasswordChar;
                picStatus.Image = txtPass.UseSystemPasswordChar ? Resources.showPass : Resources.hidePass;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Being async void, the handler returns to the caller before the awaited callback
        /// finishes. Exceptions the callback throws are still caught and logged here.
        /// </summary>
        private async void txtPass_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (OnKeyDown is not null)
                    await OnKeyDown(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtPass_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // While the strength label is hidden, no score is computed, so ShowStrength also
                // turns the check off.
                if (!lblStrength.Visible)
                    return;
                var strength = txtPass.Text.CheckPasswordStrength();
                lblStrength.Text = strength.GetDisplay();

                switch (strength)
                {
                    case EnPasswordScore.Blank or EnPasswordScore.VeryWeak or EnPasswordScore.Weak:
                        lblStrength.ForeColor = Color.Red;
                        break;
                    case EnPasswordScore.Medium:
                        lblStrength.ForeColor = Color.Orange;
                        break;
                    case EnPasswordScore.Strong or EnPasswordScore.VeryStrong:
                        lblStrength.ForeColor = Color.Green;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            txtPass = new TextBox();
            picStatus = new PictureBox();
            lblStrength = new Label();
            ((ISupportInitialize)picStatus).BeginInit();
            SuspendLayout();

            txtPass.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtPass.Location = new Point(118, 2);
            txtPass.Name = "txtPass";
            txtPass.Size = new Size(100, 27);
            txtPass.TabIndex = 0;
            txtPass.TextAlign = HorizontalAlignment.Center;
            txtPass.UseSystemPasswordChar = true;
            txtPass.TextChanged += txtPass_TextChanged;
            txtPass.KeyDown += txtPass_KeyDown;

            picStatus.Cursor = Cursors.Hand;
            picStatus.Image = Resources.showPass;
            picStatus.Location = new Point(88, 3);
            picStatus.Name = "picStatus";
            picStatus.Size = new Size(29, 26);
            picStatus.SizeMode = PictureBoxSizeMode.StretchImage;
            picStatus.TabIndex = 1;
            picStatus.TabStop = false;
            picStatus.Click += picStatus_Click;

            lblStrength.Cursor = Cursors.Default;
            lblStrength.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            lblStrength.ForeColor = Color.FromArgb(98, 116, 125);
            lblStrength.Location = new Point(2, 1);
            lblStrength.Margin = new Padding(4, 0, 4, 0);
            lblStrength.Name = "lblStrength";
            lblStrength.Padding = new Padding(0, 0, 5, 0);
            lblStrength.Size = new Size(83, 30);
            lblStrength.TabIndex = 2;
            lblStrength.Text = "---";
            lblStrength.TextAlign = ContentAlignment.MiddleCenter;

            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(lblStrength);
            Controls.Add(picStatus);
            Controls.Add(txtPass);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcPasswordTextBox";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(220, 31);
            ((ISupportInitialize)picStatus).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
