/*
 * A small modal dialog lets the user choose between two modes: keep the already selected records,
 * or give a date-and-time range. The two radio buttons switch the time panel on or off. On
 * confirm, the form stores the result in DateFrom and DateTo and closes with DialogResult.OK, so
 * the caller reads those properties after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.SanadUi.Report;

public class FrmSanadTransferConfigs : FormCustom.Cache.CacheBaseForm
{
    public FrmSanadTransferConfigs(string contextGuid, DateTime? d1 = null, DateTime? d2 = null) : base(contextGuid)
    {
        try
        {
            // InitializeComponent must run before the prefill below, because it creates the date
            // boxes and spinners that the prefill writes to.
            InitializeComponent();
            if (d1 != null)
            {
                // Only the date, hour and minute of each passed value are shown. Any seconds are
                // dropped and rebuilt when the user confirms.
                TXTDate1.MiladiDate = d1.Value;
                H1One.Value = d1.Value.Hour;
                M1One.Value = d1.Value.Minute;
            }

            if (d2 != null)
            {
                TXTDate2.MiladiDate = d2.Value;
                H2One.Value = d2.Value.Hour;
                M2One.Value = d2.Value.Minute;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Both properties are null when selected-records mode was confirmed, and null before any
    /// confirm.
    /// </summary>
    public DateTime? DateFrom { get; private set; }
    public DateTime? DateTo { get; private set; }

    private void chbSelectedSanads_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // The designer starts with this button checked and panel1 disabled, so the panel
            // always matches the selected mode.
            if (chbSelectedSanads.Checked)
            {
                panel1.Enabled = false;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void chbListSanad_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            if (chbListSanad.Checked)
            {
                panel1.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void btn_sabt_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (chbSelectedSanads.Checked)
            {
                DateFrom = null;
                DateTo = null;
            }
            else
            {
                // Example: a start of 08:30 becomes 08:30:00. An end of 17:45 becomes 17:45:59, so
                // the range reaches the last second of the chosen end minute.
                DateFrom = new DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, (int)H1One.Value, (int)M1One.Value
                    , 0);
                DateTo = new DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, (int)H2One.Value, (int)M2One.Value
                    , 59);
            }

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.RadioButton chbSelectedSanads;
    private System.Windows.Forms.RadioButton chbListSanad;
    private System.Windows.Forms.NumericUpDown M1One;
    private FormCustom.CurrencyTextBox.DateBoxFa TXTDate1;
    internal System.Windows.Forms.Label labelX4;
    private System.Windows.Forms.NumericUpDown H1One;
    private System.Windows.Forms.NumericUpDown M2One;
    private System.Windows.Forms.NumericUpDown H2One;
    private FormCustom.CurrencyTextBox.DateBoxFa TXTDate2;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    internal System.Windows.Forms.Label label3;
    private FormCustom.UC.UcButtons btn_sabt;

    protected override void Dispose(bool disposing)
    {
        components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.panel1 = new System.Windows.Forms.Panel();
        this.label2 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.M2One = new System.Windows.Forms.NumericUpDown();
        this.H2One = new System.Windows.Forms.NumericUpDown();
        this.TXTDate2 = new FormCustom.CurrencyTextBox.DateBoxFa();
        this.M1One = new System.Windows.Forms.NumericUpDown();
        this.TXTDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
        this.labelX4 = new System.Windows.Forms.Label();
        this.H1One = new System.Windows.Forms.NumericUpDown();
        this.label3 = new System.Windows.Forms.Label();
        this.chbSelectedSanads = new System.Windows.Forms.RadioButton();
        this.chbListSanad = new System.Windows.Forms.RadioButton();
        this.btn_sabt = new FormCustom.UC.UcButtons();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.M2One)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.H2One)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.M1One)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.H1One)).BeginInit();
        this.SuspendLayout();
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.label2);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Controls.Add(this.M2One);
        this.panel1.Controls.Add(this.H2One);
        this.panel1.Controls.Add(this.TXTDate2);
        this.panel1.Controls.Add(this.M1One);
        this.panel1.Controls.Add(this.TXTDate1);
        this.panel1.Controls.Add(this.labelX4);
        this.panel1.Controls.Add(this.H1One);
        this.panel1.Controls.Add(this.label3);
        this.panel1.Enabled = false;
        this.panel1.Location = new System.Drawing.Point(5, 41);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(258, 95);
        this.panel1.TabIndex = 0;
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(226, 65);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(28, 20);
        this.label2.TabIndex = 45;
        this.label2.Text = "الی:";
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(204, 11);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(50, 20);
        this.label1.TabIndex = 45;
        this.label1.Text = "از تاریخ:";
        // 
        // M2One
        // 
        this.M2One.Location = new System.Drawing.Point(47, 63);
        this.M2One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
        this.M2One.Name = "M2One";
        this.M2One.Size = new System.Drawing.Size(47, 27);
        this.M2One.TabIndex = 43;
        this.M2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // H2One
        // 
        this.H2One.Location = new System.Drawing.Point(7, 63);
        this.H2One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
        this.H2One.Name = "H2One";
        this.H2One.Size = new System.Drawing.Size(33, 27);
        this.H2One.TabIndex = 44;
        this.H2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // TXTDate2
        // 
        this.TXTDate2.AllowNull = false;
        this.TXTDate2.BackcolorTooltip = System.Drawing.Color.Red;
        this.TXTDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TXTDate2.EnterToTab = true;
        this.TXTDate2.EscToClose = true;
        this.TXTDate2.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
        this.TXTDate2.FocusBackColor = System.Drawing.Color.Yellow;
        this.TXTDate2.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
        this.TXTDate2.FocusForeColor = System.Drawing.Color.Blue;
        this.TXTDate2.FocusTextSelect = true;
        this.TXTDate2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.TXTDate2.Location = new System.Drawing.Point(100, 63);
        this.TXTDate2.MessageEmptyShowDialog = false;
        this.TXTDate2.MessegeEmpty = "";
        this.TXTDate2.MessegeEmptyInFormRight = true;
        this.TXTDate2.MessegeEmptyShowInForm = false;
        this.TXTDate2.MiladiDate = new System.DateTime(2022, 9, 9, 10, 40, 53, 471);
        this.TXTDate2.Name = "TXTDate2";
        this.TXTDate2.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.TXTDate2.ShowNameOfDayOnToolTip = false;
        this.TXTDate2.ShowToolTipText = false;
        this.TXTDate2.Size = new System.Drawing.Size(98, 22);
        this.TXTDate2.TabIndex = 42;
        this.TXTDate2.Text = "9/8/2022 0";
        this.TXTDate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.TXTDate2.TootTipDelay = 5000;
        // 
        // M1One
        // 
        this.M1One.Location = new System.Drawing.Point(47, 11);
        this.M1One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
        this.M1One.Name = "M1One";
        this.M1One.Size = new System.Drawing.Size(47, 27);
        this.M1One.TabIndex = 39;
        this.M1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // TXTDate1
        // 
        this.TXTDate1.AllowNull = false;
        this.TXTDate1.BackcolorTooltip = System.Drawing.Color.Red;
        this.TXTDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TXTDate1.EnterToTab = true;
        this.TXTDate1.EscToClose = true;
        this.TXTDate1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
        this.TXTDate1.FocusBackColor = System.Drawing.Color.Yellow;
        this.TXTDate1.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
        this.TXTDate1.FocusForeColor = System.Drawing.Color.Blue;
        this.TXTDate1.FocusTextSelect = true;
        this.TXTDate1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.TXTDate1.Location = new System.Drawing.Point(100, 11);
        this.TXTDate1.MessageEmptyShowDialog = false;
        this.TXTDate1.MessegeEmpty = "";
        this.TXTDate1.MessegeEmptyInFormRight = true;
        this.TXTDate1.MessegeEmptyShowInForm = false;
        this.TXTDate1.MiladiDate = new System.DateTime(2022, 9, 9, 10, 40, 39, 475);
        this.TXTDate1.Name = "TXTDate1";
        this.TXTDate1.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.TXTDate1.ShowNameOfDayOnToolTip = false;
        this.TXTDate1.ShowToolTipText = false;
        this.TXTDate1.Size = new System.Drawing.Size(98, 20);
        this.TXTDate1.TabIndex = 38;
        this.TXTDate1.Text = "9/8/2022 0";
        this.TXTDate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.TXTDate1.TootTipDelay = 5000;
        // 
        // labelX4
        // 
        this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.labelX4.Location = new System.Drawing.Point(39, 14);
        this.labelX4.Name = "labelX4";
        this.labelX4.Size = new System.Drawing.Size(10, 20);
        this.labelX4.TabIndex = 40;
        this.labelX4.Text = ":";
        this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // H1One
        // 
        this.H1One.Location = new System.Drawing.Point(6, 11);
        this.H1One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
        this.H1One.Name = "H1One";
        this.H1One.Size = new System.Drawing.Size(33, 27);
        this.H1One.TabIndex = 41;
        this.H1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // label3
        // 
        this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.label3.Location = new System.Drawing.Point(39, 68);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(10, 20);
        this.label3.TabIndex = 46;
        this.label3.Text = ":";
        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // chbSelectedSanads
        // 
        this.chbSelectedSanads.AutoSize = true;
        this.chbSelectedSanads.Checked = true;
        this.chbSelectedSanads.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbSelectedSanads.Location = new System.Drawing.Point(143, 7);
        this.chbSelectedSanads.Name = "chbSelectedSanads";
        this.chbSelectedSanads.Size = new System.Drawing.Size(113, 24);
        this.chbSelectedSanads.TabIndex = 0;
        this.chbSelectedSanads.TabStop = true;
        this.chbSelectedSanads.Text = "اسناد انتخاب شده";
        this.chbSelectedSanads.UseVisualStyleBackColor = true;
        this.chbSelectedSanads.CheckedChanged += new System.EventHandler(this.chbSelectedSanads_CheckedChanged);
        // 
        // chbListSanad
        // 
        this.chbListSanad.AutoSize = true;
        this.chbListSanad.Cursor = System.Windows.Forms.Cursors.Hand;
        this.chbListSanad.Location = new System.Drawing.Point(5, 7);
        this.chbListSanad.Name = "chbListSanad";
        this.chbListSanad.Size = new System.Drawing.Size(131, 24);
        this.chbListSanad.TabIndex = 1;
        this.chbListSanad.Text = "انتقال دسته ای اسناد";
        this.chbListSanad.UseVisualStyleBackColor = true;
        this.chbListSanad.CheckedChanged += new System.EventHandler(this.chbListSanad_CheckedChanged);
        // 
        // btn_sabt
        // 
        this.btn_sabt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.btn_sabt.BackColor = System.Drawing.Color.Transparent;
        this.btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.None;
        this.btn_sabt.Cursor = System.Windows.Forms.Cursors.Hand;
        this.btn_sabt.DisplayText = "تایید (F5)";
        this.btn_sabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.btn_sabt.IsShowMoreDetails = false;
        this.btn_sabt.Location = new System.Drawing.Point(5, 142);
        this.btn_sabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.btn_sabt.Name = "btn_sabt";
        this.btn_sabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.btn_sabt.Size = new System.Drawing.Size(250, 30);
        this.btn_sabt.TabIndex = 2;
        this.btn_sabt.Type = FormCustom.UC.EnButtonType.Save;
        this.btn_sabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_sabt_OnClick);
        // 
        // FrmSanadTransferConfigs
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(266, 179);
        this.Controls.Add(this.btn_sabt);
        this.Controls.Add(this.chbListSanad);
        this.Controls.Add(this.chbSelectedSanads);
        this.Controls.Add(this.panel1);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FrmSanadTransferConfigs";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.M2One)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.H2One)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.M1One)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.H1One)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
