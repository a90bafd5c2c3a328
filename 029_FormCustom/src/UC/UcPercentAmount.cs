/*
 * An amount field that holds either a flat price or a percentage, depending on the wage
 * calculation method it is given. Init stores the context id and the method and resets the value
 * to zero. The value is then set through the keyboard dialog, opened by picNewForm or Alt+C, or
 * cleared by picDelete or Alt+D. Each change goes through SetInputPrice, which stores the number
 * and formats the read-only text, and then OnChangValue is raised with the new value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Forms;
using FormCustom.Properties;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace FormCustom.UC
{
    public class UcPercentAmount : UserControl, IHasContext
    {
        private IContainer components;
        private TextBox txtAmount;
        private Panel panel1;
        private PictureBox picNewForm;
        private PictureBox picDelete;

        public UcPercentAmount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This field holds the real number. The txtAmount text is display only and is never parsed
        /// back.
        /// </summary>
        private decimal _inputPrice;

        public string ContextGuid { get; private set; }

        public decimal InputPrice => _inputPrice;

        public decimal TotalPrice { get; set; }

        /// <summary>
        /// Null means no method has been fixed. The dialog may then return one, but it is used only
        /// for display and is never stored here.
        /// </summary>
        public EnWageCalculationMethod? Type { get; private set; }

        public string Title { get; set; }
        
        public new Color BackColor
        {
            get => picDelete.BackColor;
            set => picDelete.BackColor = picNewForm.BackColor = value;
        }
        
        public event Action<decimal> OnChangValue;

        public void Init(string contextGuid, EnWageCalculationMethod? type)
        {
            try
            {
                ContextGuid = contextGuid;
                Type = type;
                SetInputPrice(0);

                var toolTip = new ToolTip();
                toolTip.SetToolTip(picNewForm, "درج مبلغ (Alt + C)");
                toolTip.SetToolTip(picDelete, "حذف مبلغ (Alt + D)");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetType(EnWageCalculationMethod? type) => Type = type;

        public void SetInputPrice(decimal value)
        {
            try
            {
                _inputPrice = value;
                // Null or Price shows a grouped whole number, e.g. 1500000 as 1,500,000 under a
                // comma-grouping culture. Any other method adds a percent sign to a positive
                // value, as 12.5%, while zero or a negative value is shown as is.
                if (Type is null or EnWageCalculationMethod.Price)
                    txtAmount.Text = value.ToString("N0");
                else
                    txtAmount.Text = value > 0 ? $"{value}%" : value.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void picDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The value is reset to zero and listeners are notified.
                txtAmount.Clear();
                SetInputPrice(0);
                OnChangValue?.Invoke(InputPrice);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void picNewForm_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new frmKeybord(ContextGuid, InputPrice, Type, Title);
                if (frm.ShowDialog() != DialogResult.OK)
                    return;

                SetInputPrice(frm.InputPrice);
                OnChangValue?.Invoke(InputPrice);

                // When no method was fixed but the dialog chose one, both forms are shown. For
                // example, with TotalPrice 2000000, entering 5 as Percent gives (5%) 100,000, and
                // entering 100000 as Price gives (100,000) 5%. A fraction such as 2.5 appears as
                // 2/5% because of the separator replace.
                if (Type is null && frm.Type is not null)
                {
                    // Checking TotalPrice prevents division by zero in the Price branch, and
                    // checking InputPrice skips the combined text when the amount is zero.
                    if (TotalPrice != 0 && InputPrice != 0)
                    {
                        if (frm.Type == EnWageCalculationMethod.Percent)
                            txtAmount.Text = $"({InputPrice}%) {TotalPrice * InputPrice / 100:N0}";
                        else if (frm.Type == EnWageCalculationMethod.Price)
                        {
                            var percent = (double)Math.Round(InputPrice * 100 / TotalPrice, 3);
                            txtAmount.Text = $"({InputPrice:N0}) {percent.ToString().Replace(".", "/")}%";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles Alt+C and Alt+D on the control's own KeyDown by calling the click handlers
        /// directly, so a shortcut and a click behave the same.
        /// </summary>
        private void UcPercentAmount_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Alt && e.KeyCode == Keys.C)
                    picNewForm_Click(picNewForm, EventArgs.Empty);
                if (e.Alt && e.KeyCode == Keys.D)
                    picDelete_Click(picDelete, EventArgs.Empty);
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
            txtAmount = new TextBox();
            panel1 = new Panel();
            picNewForm = new PictureBox();
            picDelete = new PictureBox();
            panel1.SuspendLayout();
            ((ISupportInitialize)picNewForm).BeginInit();
            ((ISupportInitialize)picDelete).BeginInit();
            SuspendLayout();

            txtAmount.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtAmount.BackColor = Color.FromArgb(252, 252, 255);
            txtAmount.Enabled = false;
            txtAmount.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            txtAmount.Location = new Point(22, 1);
            txtAmount.Margin = new Padding(0);
            txtAmount.Name = "txtAmount";
            txtAmount.ReadOnly = true;
            txtAmount.Size = new Size(170, 30);
            txtAmount.TabIndex = 83;
            txtAmount.TextAlign = HorizontalAlignment.Center;

            panel1.BackColor = Color.FromArgb(252, 252, 255);
            panel1.Controls.Add(picNewForm);
            panel1.Controls.Add(picDelete);
            panel1.Controls.Add(txtAmount);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(214, 32);
            panel1.TabIndex = 84;

            picNewForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            picNewForm.BackColor = Color.FromArgb(252, 252, 255);
            picNewForm.Cursor = Cursors.Hand;
            picNewForm.Image = Resources.download;
            picNewForm.Location = new Point(0, 1);
            picNewForm.Margin = new Padding(0);
            picNewForm.Name = "picNewForm";
            picNewForm.Size = new Size(22, 30);
            picNewForm.SizeMode = PictureBoxSizeMode.Zoom;
            picNewForm.TabIndex = 85;
            picNewForm.TabStop = false;
            picNewForm.Click += picNewForm_Click;

            picDelete.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            picDelete.BackColor = Color.FromArgb(252, 252, 255);
            picDelete.Cursor = Cursors.Hand;
            picDelete.Image = Resources._19382678031536572522_32;
            picDelete.Location = new Point(192, 2);
            picDelete.Margin = new Padding(0);
            picDelete.Name = "picDelete";
            picDelete.Size = new Size(22, 30);
            picDelete.SizeMode = PictureBoxSizeMode.Zoom;
            picDelete.TabIndex = 86;
            picDelete.TabStop = false;
            picDelete.Click += picDelete_Click;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(252, 252, 255);
            Controls.Add(panel1);
            Font = new Font("Microsoft Sans Serif", 8.249999F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
            Margin = new Padding(3, 4, 3, 4);
            Name = "UcPercentAmount";
            Size = new Size(214, 32);
            KeyDown += UcPercentAmount_KeyDown;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)picNewForm).EndInit();
            ((ISupportInitialize)picDelete).EndInit();
            ResumeLayout(false);
        }
    }
}
