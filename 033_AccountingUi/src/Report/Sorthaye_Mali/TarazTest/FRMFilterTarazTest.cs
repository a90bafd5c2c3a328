/*
 * A small modal filter dialog that lets the user pick one Persian-calendar date and exposes it as
 * a Gregorian DateTime through DateM. On Load the date box is seeded from DateManagment.DateM.
 * Pressing the button or F5 closes the form with DialogResult.OK, and Escape closes it with
 * Cancel, so callers check the dialog result before reading DateM.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Report.Sorthaye_Mali.TarazTest
{
    [DesignerGenerated()]
    public class FRMFilterTarazTest : CacheBaseForm
    {
        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components is not null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            GroupBox1 = new GroupBox();
            KeyDown += new KeyEventHandler(FRMFilterTarazTest_KeyDown);
            Load += new EventHandler(FRMFilterTarazTest_Load);
            TXTDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            Label1 = new Label();
            BTNOK = new Button();
            BTNOK.Click += new EventHandler(BTNOK_Click);
            GroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            GroupBox1.Controls.Add(TXTDate);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Location = new Point(12, 12);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new Size(290, 50);
            GroupBox1.TabIndex = 2;
            GroupBox1.TabStop = false;
            // 
            // TXTDate
            // 
            TXTDate.AllowNull = false;
            TXTDate.BackcolorTooltip = Color.Red;
            TXTDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.FourThree;
            TXTDate.Location = new Point(120, 19);
            TXTDate.MiladiDate = new DateTime(2010, 7, 5, 1, 1, 1, 0);
            TXTDate.Name = "TXTDate";
            TXTDate.Size = new Size(100, 20);
            TXTDate.TabIndex = 3;
            TXTDate.Text = "1389/04/14";
            TXTDate.TootTipDelay = 500;
            // 
            // Label1
            // 
            Label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            Label1.Location = new Point(226, 19);
            Label1.Name = "Label1";
            Label1.Size = new Size(58, 20);
            Label1.TabIndex = 2;
            Label1.Text = "تا تاریخ :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BTNOK
            // 
            BTNOK.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            BTNOK.Location = new Point(12, 68);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new Size(290, 23);
            BTNOK.TabIndex = 3;
            BTNOK.Text = "تهیه گزارش";
            BTNOK.UseVisualStyleBackColor = true;
            // 
            // FRMFilterTarazTest
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(314, 103);
            Controls.Add(GroupBox1);
            Controls.Add(BTNOK);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMFilterTarazTest";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "فیلتر تراز آزمایشی";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);
        }

        public FRMFilterTarazTest(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        private System.ComponentModel.Container components;
        internal GroupBox GroupBox1;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDate;
        internal Label Label1;
        internal Button BTNOK;

        /// <summary>
        /// Reads and writes the date box directly. A value set before the form is shown is replaced
        /// when the Load handler runs.
        /// </summary>
        public DateTime DateM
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

        public void FRMFilterTarazTest_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // This handler sees these keys even when the date box has focus, because
                // KeyPreview is set to true.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            // The result is set before Close so that ShowDialog returns Cancel
                            // rather than a default result.
                            base.DialogResult = DialogResult.Cancel;
                            Close();
                            break;
                        }

                    case Keys.F5:
                        {
                            // F5 goes through PerformClick, so the shortcut and the button follow
                            // the same OK path.
                            BTNOK.PerformClick();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failing key press leaves the dialog
                // open.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public void FRMFilterTarazTest_Load(object sender, EventArgs e)
        {
            // This replaces the fixed date set in InitializeComponent with the shared current
            // date.
            TXTDate.MiladiDate = DateManagment.DateM;
        }

        public void BTNOK_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
