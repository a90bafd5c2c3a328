/*
 * Dialog in which the user picks A4 or A5 paper and then prints, previews or designs a report.
 * Each button builds a new ReportGenerator from the data passed to the constructor and the paper
 * selected at that moment, so output follows the latest choice. On load, the control captions are
 * translated on a background task and applied on the UI thread once the window handle exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendancePrint.SetSTI;
using DevComponents.DotNetBar;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;

namespace TimeAttendancePrint.UI
{
    /// <summary>
    /// The report inputs given at construction stay unchanged for the life of the form; only _paper
    /// changes, through the radio buttons.
    /// </summary>
    public class FrmPrint : CacheBaseForm, IHasContext
    {
        public string ContextGuid { get; set; }
        private DataSet _ds = new DataSet();
        private DataView _dv = new DataView();
        /// <summary>
        /// Starts as AllA4Printers, the enum's zero value, which matches RbtnA4 being checked by
        /// default. InitializeComponent sets that check before attaching the handler, so no event
        /// fires for it.
        /// </summary>
        private Print.EnPrinterType _paper;
        private EnumPrintShow _printType;
        private List<object> _list;
        private List<object> _list2;
        private string _extraVar;
        private int _sanadId;
        private CancellationTokenSource tokenSetLables = new(); // For async label updates

        private System.ComponentModel.Container components = null;
        internal PanelEx PanelEx1;
        internal PanelEx PanelEx2;
        internal ButtonX BtnPrintPreview;
        internal ButtonX BtnDesign;
        internal ButtonX BtnPrint;
        internal RadioButton RBtnA5;
        internal RadioButton RbtnA4;
        internal LabelX LabelX1;

        /// <summary>
        /// Errors while building the form or storing its inputs are logged, not rethrown. dv, lst2
        /// and extraVar are optional, and sanadId defaults to 0.
        /// </summary>
        public FrmPrint(string contextGuid, EnumPrintShow printType, List<object> lst, DataView dv = null, int sanadId = 0, string extraVar = "", List<object> lst2 = null)
            : base(contextGuid , false)
        {
            ContextGuid = contextGuid;
            try
            {
                InitializeComponent();
                _list = lst;
                if (lst2 != null)
                    _list2 = lst2;
                _printType = printType;
                _dv = dv;
                _sanadId = sanadId;
                _extraVar = extraVar;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Translations are fetched first, off the UI thread when started from FrmPrint_Load.
        /// BeginInvoke needs a window handle, so the loop polls every 100 ms until the handle
        /// exists, the form is disposed or the token is cancelled.
        /// </summary>
        private async Task TranslateFormControls(CancellationToken token)
        {
            try
            {
                var labelX1 = Utilities.GetTranslate("[نوع کاغذ :]");
                var btnPrintPreview = Utilities.GetTranslate("[پیش نمایش چاپ]");
                var btnPrint = Utilities.GetTranslate("[چاپ]");
                var btnDesign = Utilities.GetTranslate("[طراحی]");
                var text = Utilities.GetTranslate("[چاپ]");

                while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                    await Task.Delay(100);

                // Runs on the UI thread and checks disposal and cancellation again, because either
                // can change between queuing and running.
                BeginInvoke((Action)((() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        LabelX1.Text = labelX1;
                        BtnPrintPreview.Text = btnPrintPreview;
                        BtnPrint.Text = btnPrint;
                        BtnDesign.Text = btnDesign;
                        Text = text;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog("error in TranslateFormControls() in form frmPrint" + "\r\n" + ex.Message, "");
                    }
                })));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// print preview
        /// </summary>
        private void BtnPrintPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // Each click creates a new ReportGenerator, which loads a fresh template, so the
                // variables ClsPrint adds go into a new report each time.
                ReportGenerator reportGenerator = new ReportGenerator(ContextGuid, _printType, _paper, _list, _dv, _sanadId, _extraVar, _list2);
                reportGenerator.PrintPreview();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Declared async void so the click handler can await printing. Any exception that reaches
        /// here is logged and followed by an error dialog that refers to the StimulSoft files and
        /// InternetUpdater.
        /// </summary>
        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                ReportGenerator reportGenerator = new ReportGenerator(ContextGuid, _printType, _paper, _list, _dv, _sanadId, _extraVar, _list2);
                await reportGenerator.PrintAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                this.ShowError("فایل های مربوط به StimulSoft پیدا نشد لطفا از طریق InternetUpdater فایل های مورد نیاز را دانلود کنید", "خطا");
            }
        }

        private void BTNDesign_Click(object sender, EventArgs e)
        {
            try
            {
                ReportGenerator reportGenerator = new ReportGenerator(ContextGuid, _printType, _paper, _list, _dv, _sanadId, _extraVar, _list2);
                reportGenerator.Design();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Receives keys before the focused control because InitializeComponent sets KeyPreview;
        /// Escape closes the form.
        /// </summary>
        private void FRMPrint_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                { this.Close(); }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Both radio handlers share this logic. A switch fires the event on both buttons, and each
        /// time _paper follows whichever one is checked, so the final value is the same in either
        /// event order.
        /// </summary>
        private void RbtnA4_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (RbtnA4.Checked)
                    _paper = Print.EnPrinterType.AllA4Printers;
                else if (RBtnA5.Checked)
                    _paper = Print.EnPrinterType.AllA5Printers;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private void RBtnA5_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (RbtnA4.Checked)
                    _paper = Print.EnPrinterType.AllA4Printers;
                else if (RBtnA5.Checked)
                    _paper = Print.EnPrinterType.AllA5Printers;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Cancels any earlier translation run before starting a new one, so a run that is still
        /// waiting stops before it applies captions.
        /// </summary>
        private void FrmPrint_Load(object sender, EventArgs e)
        {
            // Cancel any ongoing operation related to control text updates
            tokenSetLables?.Cancel();
            tokenSetLables = new CancellationTokenSource();
            var token = tokenSetLables.Token;

            try
            {
                // Load returns at once without waiting for the task; errors inside it are handled
                // in TranslateFormControls.
                _ = Task.Run(async () =>
                {
                    await TranslateFormControls(token);
                }, token);
            }
            catch (OperationCanceledException)
            {
                // Ignore if cancelled
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Disposes designer components only on an explicit dispose; base disposal runs
                // even if that throws.
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Sets up a fixed-size 370x155 right-to-left dialog with A4 preselected;
        /// TranslateFormControls later overwrites the bracketed captions.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.RBtnA5 = new System.Windows.Forms.RadioButton();
            this.RbtnA4 = new System.Windows.Forms.RadioButton();
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.BtnPrintPreview = new DevComponents.DotNetBar.ButtonX();
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.BtnDesign = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx1.SuspendLayout();
            this.PanelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.PanelEx2);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(354, 116);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // PanelEx2
            // 
            this.PanelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx2.Controls.Add(this.RBtnA5);
            this.PanelEx2.Controls.Add(this.RbtnA4);
            this.PanelEx2.Controls.Add(this.LabelX1);
            this.PanelEx2.Controls.Add(this.BtnPrintPreview);
            this.PanelEx2.Controls.Add(this.BtnPrint);
            this.PanelEx2.Controls.Add(this.BtnDesign);
            this.PanelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx2.Location = new System.Drawing.Point(12, 12);
            this.PanelEx2.Name = "PanelEx2";
            this.PanelEx2.Size = new System.Drawing.Size(330, 92);
            this.PanelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.DoubleLine;
            this.PanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx2.Style.BorderWidth = 3;
            this.PanelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx2.Style.GradientAngle = 90;
            this.PanelEx2.TabIndex = 0;
            // 
            // RBtnA5
            // 
            this.RBtnA5.AutoSize = true;
            this.RBtnA5.ForeColor = System.Drawing.Color.DarkBlue;
            this.RBtnA5.Location = new System.Drawing.Point(169, 14);
            this.RBtnA5.Name = "RBtnA5";
            this.RBtnA5.Size = new System.Drawing.Size(40, 17);
            this.RBtnA5.TabIndex = 4;
            this.RBtnA5.TabStop = true;
            this.RBtnA5.Text = "A5";
            this.RBtnA5.UseVisualStyleBackColor = true;
            this.RBtnA5.CheckedChanged += new System.EventHandler(this.RBtnA5_CheckedChanged);
            // 
            // RbtnA4
            // 
            this.RbtnA4.AutoSize = true;
            this.RbtnA4.Checked = true;
            this.RbtnA4.ForeColor = System.Drawing.Color.DarkBlue;
            this.RbtnA4.Location = new System.Drawing.Point(215, 14);
            this.RbtnA4.Name = "RbtnA4";
            this.RbtnA4.Size = new System.Drawing.Size(40, 17);
            this.RbtnA4.TabIndex = 3;
            this.RbtnA4.TabStop = true;
            this.RbtnA4.Text = "A4";
            this.RbtnA4.UseVisualStyleBackColor = true;
            this.RbtnA4.CheckedChanged += new System.EventHandler(this.RbtnA4_CheckedChanged);
            // 
            // LabelX1
            // 
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Location = new System.Drawing.Point(261, 11);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(56, 23);
            this.LabelX1.TabIndex = 1;
            this.LabelX1.Text = "[نوع کاغذ:]";
            // 
            // BtnPrintPreview
            // 
            this.BtnPrintPreview.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrintPreview.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPrintPreview.Location = new System.Drawing.Point(224, 45);
            this.BtnPrintPreview.Name = "BtnPrintPreview";
            this.BtnPrintPreview.Size = new System.Drawing.Size(95, 35);
            this.BtnPrintPreview.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrintPreview.TabIndex = 0;
            this.BtnPrintPreview.Text = "[پیش نمایش چاپ]";
            this.BtnPrintPreview.Click += new System.EventHandler(this.BtnPrintPreview_Click);
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPrint.Location = new System.Drawing.Point(14, 45);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(95, 35);
            this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrint.TabIndex = 2;
            this.BtnPrint.Text = "[چاپ]";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // BtnDesign
            // 
            this.BtnDesign.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDesign.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDesign.Location = new System.Drawing.Point(119, 45);
            this.BtnDesign.Name = "BtnDesign";
            this.BtnDesign.Size = new System.Drawing.Size(95, 35);
            this.BtnDesign.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDesign.TabIndex = 1;
            this.BtnDesign.Text = "[طراحی]";
            this.BtnDesign.Click += new System.EventHandler(this.BTNDesign_Click);
            // 
            // FrmPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 116);
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(370, 155);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(370, 155);
            this.Name = "FrmPrint";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[چاپ]";
            this.Load += new System.EventHandler(this.FrmPrint_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMPrint_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx2.ResumeLayout(false);
            this.PanelEx2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
