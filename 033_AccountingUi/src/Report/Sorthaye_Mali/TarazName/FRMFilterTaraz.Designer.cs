using Microsoft.VisualBasic.CompilerServices;
namespace AccountingUi.Report.Sorthaye_Mali.TarazName
{
    [DesignerGenerated()]
    public class FRMFilterTaraz : FormCustom.Cache.CacheBaseForm
    {

        public FRMFilterTaraz(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }


        public System.DateTime ToDatedateM
        {
            get
            {
                return TXTDate.MiladiDate;
            }

            set
            {
                TXTDate.MiladiDate = value;
            }
        }


        public void FRMFilterTaraz_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Escape:
                        {
                            DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            Close();
                            break;
                        }

                    case System.Windows.Forms.Keys.F5:
                        {
                            BTNOK.PerformClick();
                            break;
                        }
                }
            }
            catch (System.Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #region Event For FRMEntryProcess Result

        public void FRMFilterTaraz_Load(object sender, System.EventArgs e)
        {
            TXTDate.MiladiDate = PacketParser.DateManagment.DateM;
        }
        #endregion

        #region BTNOK

        public void BTNOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
        #endregion

        #region Windows Form Designer generated code
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private System.ComponentModel.Container components;

        // NOTE: انجام میشودProcedure فرایند زیر برای Windows Form Designer مورد نیاز است
        // می تواند با استفاده از Windows Form Designer تغییر کند.  
        // با استفاده از ویرایشگر کد اصلاحش نکنید.
        internal System.Windows.Forms.Button BTNOK;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDate;
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            BTNOK = new System.Windows.Forms.Button();
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(FRMFilterTaraz_KeyDown);
            this.Load += new System.EventHandler(FRMFilterTaraz_Load);
            BTNOK.Click += new System.EventHandler(BTNOK_Click);
            Label1 = new System.Windows.Forms.Label();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            TXTDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // BTNOK
            // 
            BTNOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            BTNOK.Location = new System.Drawing.Point(12, 78);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new System.Drawing.Size(313, 23);
            BTNOK.TabIndex = 1;
            BTNOK.Text = "تهیه گزارش";
            BTNOK.UseVisualStyleBackColor = true;
            // 
            // Label1
            // 
            Label1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            Label1.Location = new System.Drawing.Point(250, 19);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(58, 20);
            Label1.TabIndex = 2;
            Label1.Text = "تا تاریخ :";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            GroupBox1.Controls.Add(TXTDate);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Location = new System.Drawing.Point(12, 12);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new System.Drawing.Size(313, 60);
            GroupBox1.TabIndex = 0;
            GroupBox1.TabStop = false;
            // 
            // TXTDate
            // 
            TXTDate.AllowNull = false;
            TXTDate.BackcolorTooltip = System.Drawing.Color.Red;
            TXTDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.YearSlashMonthSlashDay;
            TXTDate.Location = new System.Drawing.Point(144, 19);
            TXTDate.MiladiDate = new System.DateTime(2010, 7, 5, 0, 0, 0, 0);
            TXTDate.Name = "TXTDate";
            TXTDate.Size = new System.Drawing.Size(100, 20);
            TXTDate.TabIndex = 3;
            TXTDate.TootTipDelay = 500;
            // 
            // FRMFilterTaraz
            // 
            AcceptButton = BTNOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(337, 113);
            Controls.Add(GroupBox1);
            Controls.Add(BTNOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMFilterTaraz";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "فیلتر ترازنامه";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }

    #endregion
}
