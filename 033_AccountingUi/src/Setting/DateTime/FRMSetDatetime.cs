/*
 * A dialog that edits a date and time and either sets the machine clock to it or keeps it only in
 * the application-wide DateManagment values. The first constructor loads DateManagment.DateM. When
 * SystemDate is false, it colours the date box red and shows today's real date as Shamsi text. The
 * second constructor loads a given date and sets the temporary-change checkbox from SystemDate.
 * DateM joins the date box with the hour, minute and second spinners, and OK stores the result.
 */
using AccountingUi.Properties;
using Serilog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.DateTime;

public class FRMSetDatetime : FormCustom.Cache.CacheBaseForm
{
    /// <summary>
    /// Holds only the last value built or set; the getter rebuilds it from the controls on each
    /// read.
    /// </summary>
    private System.DateTime _d;

    private Container components;

    internal GroupBox GroupBox1;

    internal Button BTNCancel;

    internal Button BTNOK;

    internal FormCustom.CurrencyTextBox.DateBoxFa FarsiDate1;

    internal NumericUpDown NSecond;

    internal NumericUpDown NMinute;

    internal NumericUpDown NHour;

    internal Label Label12;

    internal Label Label11;

    internal Label Label8;

    internal Label Label7;

    internal PictureBox PictureBox2;

    internal CheckBox CBChangeMovaghat;

    internal Label LBLToday;

    public FRMSetDatetime(string contextGuid) : base(contextGuid)
    {
        try
        {
            this.InitializeComponent();
            // This constructor leaves CBChangeMovaghat at its designer default, which is checked.
            DateM = PacketParser.DateManagment.DateM;
            if (!PacketParser.DateManagment.SystemDate)
            {
                FarsiDate1.ForeColor = Color.Red;
                LBLToday.Visible = true;
                LBLToday.Text = PacketParser.Calendar.MiladitoShamsiFarsi(System.DateTime.Now);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public FRMSetDatetime(string contextGuid, System.DateTime date) : base(contextGuid)
    {
        try
        {
            this.InitializeComponent();
            DateM = date;
            CBChangeMovaghat.Checked = !PacketParser.DateManagment.SystemDate;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public System.DateTime DateM
    {
        get
        {
            try
            {
                // Built from the date part plus the spinners: 2009-12-08 with 13:05:30 gives
                // 2009-12-08 13:05:30, and milliseconds are always zero.
                this._d = FarsiDate1.MiladiDate.Date.AddHours((double)NHour.Value).AddMinutes((double)NMinute.Value)
                    .AddSeconds((double)NSecond.Value);
                return _d;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // If the controls cannot produce a value, the current clock time is returned
                // instead.
                return System.DateTime.Now;
            }
        }
        set
        {
            try
            {
                _d = value;
                FarsiDate1.MiladiDate = value.Date;
                // Hour 0–23, minute 0–59 and second 0–59 all fit the spinner ranges, so these
                // assignments stay in range.
                NHour.Value = value.Hour;
                NMinute.Value = value.Minute;
                NSecond.Value = value.Second;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            IContainer container = components;
            container?.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.GroupBox1 = new System.Windows.Forms.GroupBox();
        this.LBLToday = new System.Windows.Forms.Label();
        this.CBChangeMovaghat = new System.Windows.Forms.CheckBox();
        this.PictureBox2 = new System.Windows.Forms.PictureBox();
        this.FarsiDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
        this.NSecond = new System.Windows.Forms.NumericUpDown();
        this.NMinute = new System.Windows.Forms.NumericUpDown();
        this.NHour = new System.Windows.Forms.NumericUpDown();
        this.Label12 = new System.Windows.Forms.Label();
        this.Label11 = new System.Windows.Forms.Label();
        this.Label8 = new System.Windows.Forms.Label();
        this.Label7 = new System.Windows.Forms.Label();
        this.BTNCancel = new System.Windows.Forms.Button();
        this.BTNOK = new System.Windows.Forms.Button();
        this.GroupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.PictureBox2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.NSecond).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.NMinute).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.NHour).BeginInit();
        this.SuspendLayout();
        // 
        // GroupBox1
        // 
        this.GroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | 
                                 System.Windows.Forms.AnchorStyles.Left) 
                                | System.Windows.Forms.AnchorStyles.Right);
        this.GroupBox1.Controls.Add(this.LBLToday);
        this.GroupBox1.Controls.Add(this.CBChangeMovaghat);
        this.GroupBox1.Controls.Add(this.PictureBox2);
        this.GroupBox1.Controls.Add(this.FarsiDate1);
        this.GroupBox1.Controls.Add(this.NSecond);
        this.GroupBox1.Controls.Add(this.NMinute);
        this.GroupBox1.Controls.Add(this.NHour);
        this.GroupBox1.Controls.Add(this.Label12);
        this.GroupBox1.Controls.Add(this.Label11);
        this.GroupBox1.Controls.Add(this.Label8);
        this.GroupBox1.Controls.Add(this.Label7);
        this.GroupBox1.Location = new System.Drawing.Point(12, 12);
        this.GroupBox1.Name = "GroupBox1";
        this.GroupBox1.Size = new System.Drawing.Size(328, 154);
        this.GroupBox1.TabIndex = 0;
        this.GroupBox1.TabStop = false;
        // 
        // LBLToday
        // 
        this.LBLToday.BackColor = System.Drawing.Color.Transparent;
        this.LBLToday.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.LBLToday.ForeColor = System.Drawing.Color.Blue;
        this.LBLToday.Location = new System.Drawing.Point(134, 86);
        this.LBLToday.Name = "LBLToday";
        this.LBLToday.Size = new System.Drawing.Size(188, 20);
        this.LBLToday.TabIndex = 30;
        this.LBLToday.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.LBLToday.Visible = false;
        // 
        // CBChangeMovaghat
        // 
        this.CBChangeMovaghat.Checked = true;
        this.CBChangeMovaghat.CheckState = System.Windows.Forms.CheckState.Checked;
        this.CBChangeMovaghat.Location = new System.Drawing.Point(134, 49);
        this.CBChangeMovaghat.Name = "CBChangeMovaghat";
        this.CBChangeMovaghat.Size = new System.Drawing.Size(176, 24);
        this.CBChangeMovaghat.TabIndex = 2;
        this.CBChangeMovaghat.Text = "تغییر موقت تاریخ سیستم";
        this.CBChangeMovaghat.UseVisualStyleBackColor = true;
        // 
        // PictureBox2
        // 
        this.PictureBox2.Image = Resources.Calendar;
        this.PictureBox2.Location = new System.Drawing.Point(6, 10);
        this.PictureBox2.Name = "PictureBox2";
        this.PictureBox2.Size = new System.Drawing.Size(122, 96);
        this.PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.PictureBox2.TabIndex = 28;
        this.PictureBox2.TabStop = false;
        // 
        // FarsiDate1
        // 
        this.FarsiDate1.AllowNull = false;
        this.FarsiDate1.BackcolorTooltip = System.Drawing.Color.Red;
        this.FarsiDate1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Byamad;
        this.FarsiDate1.Font = new System.Drawing.Font("B Titr", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FarsiDate1.Location = new System.Drawing.Point(148, 19);
        this.FarsiDate1.MiladiDate = new System.DateTime(2009, 12, 8, 1, 1, 1, 0);
        this.FarsiDate1.Multiline = true;
        this.FarsiDate1.Name = "FarsiDate1";
        this.FarsiDate1.Size = new System.Drawing.Size(120, 24);
        this.FarsiDate1.TabIndex = 1;
        this.FarsiDate1.Text = "1388/09/17";
        this.FarsiDate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.FarsiDate1.TootTipDelay = 500;
        // 
        // NSecond
        // 
        this.NSecond.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.NSecond.Location = new System.Drawing.Point(235, 111);
        this.NSecond.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
        this.NSecond.Name = "NSecond";
        this.NSecond.Size = new System.Drawing.Size(33, 27);
        this.NSecond.TabIndex = 4;
        this.NSecond.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
        // 
        // NMinute
        // 
        this.NMinute.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.NMinute.Location = new System.Drawing.Point(191, 112);
        this.NMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
        this.NMinute.Name = "NMinute";
        this.NMinute.Size = new System.Drawing.Size(33, 27);
        this.NMinute.TabIndex = 5;
        this.NMinute.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
        // 
        // NHour
        // 
        this.NHour.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.NHour.Location = new System.Drawing.Point(148, 112);
        this.NHour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
        this.NHour.Name = "NHour";
        this.NHour.Size = new System.Drawing.Size(33, 27);
        this.NHour.TabIndex = 6;
        this.NHour.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
        // 
        // Label12
        // 
        this.Label12.BackColor = System.Drawing.Color.Transparent;
        this.Label12.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Label12.Location = new System.Drawing.Point(223, 113);
        this.Label12.Name = "Label12";
        this.Label12.Size = new System.Drawing.Size(16, 20);
        this.Label12.TabIndex = 25;
        this.Label12.Text = ":";
        this.Label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label11
        // 
        this.Label11.BackColor = System.Drawing.Color.Transparent;
        this.Label11.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Label11.Location = new System.Drawing.Point(180, 113);
        this.Label11.Name = "Label11";
        this.Label11.Size = new System.Drawing.Size(16, 20);
        this.Label11.TabIndex = 23;
        this.Label11.Text = ":";
        this.Label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label8
        // 
        this.Label8.BackColor = System.Drawing.Color.Transparent;
        this.Label8.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Label8.Location = new System.Drawing.Point(274, 19);
        this.Label8.Name = "Label8";
        this.Label8.Size = new System.Drawing.Size(103, 20);
        this.Label8.TabIndex = 0;
        this.Label8.Text = "تاریخ :";
        this.Label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label7
        // 
        this.Label7.BackColor = System.Drawing.Color.Transparent;
        this.Label7.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Label7.Location = new System.Drawing.Point(271, 113);
        this.Label7.Name = "Label7";
        this.Label7.Size = new System.Drawing.Size(103, 20);
        this.Label7.TabIndex = 3;
        this.Label7.Text = "ساعت :";
        this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // BTNCancel
        // 
        this.BTNCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.BTNCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.BTNCancel.Location = new System.Drawing.Point(12, 172);
        this.BTNCancel.Name = "BTNCancel";
        this.BTNCancel.Size = new System.Drawing.Size(162, 38);
        this.BTNCancel.TabIndex = 2;
        this.BTNCancel.Text = "انصراف";
        this.BTNCancel.UseVisualStyleBackColor = true;
        this.BTNCancel.Click += new System.EventHandler(this.BTNCancel_Click);
        // 
        // BTNOK
        // 
        this.BTNOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.BTNOK.Location = new System.Drawing.Point(178, 172);
        this.BTNOK.Name = "BTNOK";
        this.BTNOK.Size = new System.Drawing.Size(162, 38);
        this.BTNOK.TabIndex = 1;
        this.BTNOK.Text = "تایید";
        this.BTNOK.UseVisualStyleBackColor = true;
        this.BTNOK.Click += new System.EventHandler(this.BTNOK_Click);
        // 
        // FRMSetDatetime
        // 
        this.AcceptButton = this.BTNOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.BTNCancel;
        this.ClientSize = new System.Drawing.Size(355, 218);
        this.Controls.Add(this.BTNOK);
        this.Controls.Add(this.BTNCancel);
        this.Controls.Add(this.GroupBox1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FRMSetDatetime";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "تنظیم ساعت سیستم";
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMSetDatetime_KeyDown);
        this.Load += new System.EventHandler(this.FRMSetDatetime_Load);
        this.GroupBox1.ResumeLayout(false);
        this.GroupBox1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.PictureBox2).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.NSecond).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.NMinute).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.NHour).EndInit();
        this.ResumeLayout(false);
    }

    public void BTNOK_Click(object sender, EventArgs e)
    {
        try
        {
            // The machine clock changes only when the temporary box is unchecked; DateManagment is
            // updated in both cases, with SystemDate set to the opposite of the checkbox.
            if (!CBChangeMovaghat.Checked)
                AccountingDal.Settings.ApllicationSettings.CLSClock.SetSystemDateTime(DateM);

            PacketParser.DateManagment.DateM = DateM;
            PacketParser.DateManagment.SystemDate = !CBChangeMovaghat.Checked;
            base.DialogResult = DialogResult.OK;
            this.Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public void BTNCancel_Click(object sender, EventArgs e)
    {
        try
        {
            base.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void FRMSetDatetime_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // KeyPreview lets the form see these keys before its controls; Return clicks Cancel
            // and F5 clicks OK.
            if (e.KeyCode == Keys.Return)
                BTNCancel.PerformClick();
            else if (e.KeyCode == Keys.F5)
                BTNOK.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void FRMSetDatetime_Load(object sender, EventArgs e)
    {
    }
}
