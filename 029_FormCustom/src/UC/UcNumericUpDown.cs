/*
 * A quantity picker whose value exists only as the label's text. The up and down pictures parse
 * that text, add or subtract one, write the number back and raise OnValueChanged. Down does
 * nothing once the value is zero or less, and exceptions in either click are logged rather than
 * thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Properties;
using PacketParser;
using Serilog;

namespace FormCustom.UC
{
    public class UcNumericUpDown : UserControl
    {
        private IContainer components;
        private PictureBox picUp;
        private PictureBox picDown;
        private Label lblQuantity;

        public UcNumericUpDown()
        {
            InitializeComponent();
        }

        public event Action OnValueChanged;

        /// <summary>
        /// Every read parses lblQuantity.Text and every write formats the number back into it, so
        /// each change round-trips through a string.
        /// </summary>
        public decimal Quantity
        {
            get => lblQuantity.Text.ParseToDecimal();
            set => lblQuantity.Text = value.ToString();
        }

        private void picUp_Click(object sender, EventArgs e)
        {
            try
            {
                Quantity += 1;
                OnValueChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void picDown_Click(object sender, EventArgs e)
        {
            try
            {
                // At zero or below, the click returns without changing the value or raising the
                // event.
                if (Quantity <= 0)
                    return;
                Quantity -= 1;
                OnValueChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            picUp = new PictureBox();
            picDown = new PictureBox();
            lblQuantity = new Label();
            ((ISupportInitialize)picUp).BeginInit();
            ((ISupportInitialize)picDown).BeginInit();
            SuspendLayout();

            picUp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            picUp.Cursor = Cursors.Hand;
            picUp.Image = Resources.up;
            picUp.Location = new Point(239, 3);
            picUp.Name = "picUp";
            picUp.Size = new Size(96, 37);
            picUp.SizeMode = PictureBoxSizeMode.Zoom;
            picUp.TabIndex = 0;
            picUp.TabStop = false;
            picUp.Click += picUp_Click;

            picDown.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            picDown.Cursor = Cursors.Hand;
            picDown.Image = Resources.down;
            picDown.Location = new Point(3, 3);
            picDown.Name = "picDown";
            picDown.Size = new Size(96, 37);
            picDown.SizeMode = PictureBoxSizeMode.Zoom;
            picDown.TabIndex = 0;
            picDown.TabStop = false;
            picDown.Click += picDown_Click;

            lblQuantity.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblQuantity.BackColor = Color.Transparent;
            lblQuantity.Cursor = Cursors.Default;
            lblQuantity.Font = new Font("B Yekan", 40F);
            lblQuantity.ForeColor = Color.FromArgb(65, 81, 220);
            lblQuantity.Location = new Point(103, -22);
            lblQuantity.Margin = new Padding(0);
            lblQuantity.Name = "lblQuantity";
            lblQuantity.Size = new Size(133, 67);
            lblQuantity.TabIndex = 13;
            lblQuantity.Text = "0";
            lblQuantity.TextAlign = ContentAlignment.MiddleCenter;

            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblQuantity);
            Controls.Add(picDown);
            Controls.Add(picUp);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcNumericUpDown";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(338, 42);
            ((ISupportInitialize)picUp).EndInit();
            ((ISupportInitialize)picDown).EndInit();
            ResumeLayout(false);
        }
    }
}
