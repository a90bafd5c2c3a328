/*
 * A small print dialog that lets the user pick a paper size and then print, preview or open the
 * designer for one of six message reports. A constructor stores which report to build
 * (_PrintType), where its rows come from (a DataView or a DataSet's first table) and the starting
 * paper size read from the radio buttons. Each of the three buttons runs the same switch, builds a
 * new report object from _Paper and _DV, and calls its print, preview or design method. The two
 * radio handlers keep _Paper in step with the checked button between clicks. Errors in
 * constructors and radio handlers go to the web error log; errors in button handlers are shown in
 * a message box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using static PayamakPrint.Print;

namespace PayamakPrint
{
    /// <summary>
    /// Each button click builds a fresh report object, so nothing from one print carries over to
    /// the next except the fields below.
    /// </summary>
    public class FRMPrint : CacheBaseForm
    {
        /// <summary>
        /// Null-checked in Dispose because InitializeComponent never assigns it.
        /// </summary>
        private IContainer components;

        internal PanelEx PanelEx1;
        internal ButtonX BtnPrint;
        internal ButtonX BTNPrintPreview;
        internal ButtonX BTNDesign;
        internal System.Windows.Forms.RadioButton RBTN8;
        internal System.Windows.Forms.RadioButton RBTN5;
        internal System.Windows.Forms.RadioButton RBTN4;
        internal GroupPanel GroupPanel2;

        /// <summary>
        /// Holds the DataSet passed to the DataSet constructor; the report calls read _DV instead.
        /// </summary>
        private DataSet _DS = new DataSet();
        /// <summary>
        /// Starts as an empty view with no table, and stays that way for constructors that take no
        /// data.
        /// </summary>
        private DataView _DV = new DataView();
        private Print.ENPrinterType _style;
        /// <summary>
        /// Paper size passed to every report; set by the constructors that take data or an ID and
        /// by the radio handlers.
        /// </summary>
        private Print.ENPrinterType _Paper;
        /// <summary>
        /// Chooses which report class the button handlers build; any value not matched by the
        /// switch makes the buttons do nothing.
        /// </summary>
        private FRMPrintShow _PrintType;
        private int _ID;

        /// <summary>
        /// Frees the designer container, if any, then always lets the base form dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds the panel, the paper-type group and the three buttons. The three radio buttons
        /// share one group, so checking one unchecks the others. RBTN4 is checked before its
        /// CheckedChanged handler is attached, so that handler does not run here. RBTN8 is hidden
        /// and has no handler, so only A4 and A5 can be chosen. KeyPreview lets the form's KeyDown
        /// see Escape even when a child control has focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelEx1 = new PanelEx();
            this.GroupPanel2 = new GroupPanel();
            this.RBTN8 = new System.Windows.Forms.RadioButton();
            this.RBTN5 = new System.Windows.Forms.RadioButton();
            this.RBTN4 = new System.Windows.Forms.RadioButton();
            this.BtnPrint = new ButtonX();
            this.BTNPrintPreview = new ButtonX();
            this.BTNDesign = new ButtonX();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.GroupPanel2);
            this.PanelEx1.Controls.Add(this.BtnPrint);
            this.PanelEx1.Controls.Add(this.BTNPrintPreview);
            this.PanelEx1.Controls.Add(this.BTNDesign);
            this.PanelEx1.Dock = DockStyle.Fill;
            this.PanelEx1.Location = new Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new Size(247, 100);
            this.PanelEx1.Style.Alignment = StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // GroupPanel2
            // 
            this.GroupPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.GroupPanel2.CanvasColor = SystemColors.Control;
            this.GroupPanel2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.GroupPanel2.Controls.Add(this.RBTN8);
            this.GroupPanel2.Controls.Add(this.RBTN5);
            this.GroupPanel2.Controls.Add(this.RBTN4);
            this.GroupPanel2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.GroupPanel2.Location = new Point(3, 12);
            this.GroupPanel2.Name = "GroupPanel2";
            this.GroupPanel2.Size = new Size(240, 47);
            this.GroupPanel2.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GroupPanel2.Style.BackColorGradientAngle = 90;
            this.GroupPanel2.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GroupPanel2.Style.BorderBottom = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderBottomWidth = 3;
            this.GroupPanel2.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GroupPanel2.Style.BorderLeft = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderLeftWidth = 3;
            this.GroupPanel2.Style.BorderRight = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderRightWidth = 3;
            this.GroupPanel2.Style.BorderTop = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderTopWidth = 3;
            this.GroupPanel2.Style.Class = "";
            this.GroupPanel2.Style.CornerDiameter = 4;
            this.GroupPanel2.Style.CornerType = eCornerType.Rounded;
            this.GroupPanel2.Style.TextAlignment = eStyleTextAlignment.Far;
            this.GroupPanel2.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GroupPanel2.StyleMouseDown.Class = "";
            this.GroupPanel2.StyleMouseDown.CornerType = eCornerType.Square;
            this.GroupPanel2.StyleMouseOver.Class = "";
            this.GroupPanel2.StyleMouseOver.CornerType = eCornerType.Square;
            this.GroupPanel2.TabIndex = 5;
            this.GroupPanel2.Text = "نوع كاغذ";
            this.GroupPanel2.TitleImagePosition = eTitleImagePosition.Center;
            // 
            // RBTN8
            // 
            this.RBTN8.AutoSize = true;
            this.RBTN8.Location = new Point(3, 3);
            this.RBTN8.Name = "RBTN8";
            this.RBTN8.Size = new Size(49, 17);
            this.RBTN8.TabIndex = 2;
            this.RBTN8.Text = "8cm";
            this.RBTN8.UseVisualStyleBackColor = true;
            this.RBTN8.Visible = false;
            // 
            // RBTN5
            // 
            this.RBTN5.AutoSize = true;
            this.RBTN5.Location = new Point(112, 3);
            this.RBTN5.Name = "RBTN5";
            this.RBTN5.Size = new Size(40, 17);
            this.RBTN5.TabIndex = 1;
            this.RBTN5.Text = "A5";
            this.RBTN5.UseVisualStyleBackColor = true;
            this.RBTN5.CheckedChanged += new EventHandler(this.RBTN5_CheckedChanged);
            // 
            // RBTN4
            // 
            this.RBTN4.AutoSize = true;
            this.RBTN4.Checked = true;
            this.RBTN4.Location = new Point(192, 3);
            this.RBTN4.Name = "RBTN4";
            this.RBTN4.Size = new Size(40, 17);
            this.RBTN4.TabIndex = 0;
            this.RBTN4.TabStop = true;
            this.RBTN4.Text = "A4";
            this.RBTN4.UseVisualStyleBackColor = true;
            this.RBTN4.CheckedChanged += new EventHandler(this.RBTN4_CheckedChanged);
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = AccessibleRole.PushButton;
            this.BtnPrint.ColorTable = eButtonColor.Office2007WithBackground;
            this.BtnPrint.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.BtnPrint.Location = new Point(3, 65);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new Size(71, 32);
            this.BtnPrint.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrint.TabIndex = 0;
            this.BtnPrint.Text = "چاپ";
            this.BtnPrint.Click += new EventHandler(this.BtnPrint_Click);
            // 
            // BTNPrintPreview
            // 
            this.BTNPrintPreview.AccessibleRole = AccessibleRole.PushButton;
            this.BTNPrintPreview.ColorTable = eButtonColor.Office2007WithBackground;
            this.BTNPrintPreview.Location = new Point(87, 65);
            this.BTNPrintPreview.Name = "BTNPrintPreview";
            this.BTNPrintPreview.Size = new Size(71, 32);
            this.BTNPrintPreview.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BTNPrintPreview.TabIndex = 0;
            this.BTNPrintPreview.Text = "پيش نمايش";
            this.BTNPrintPreview.Click += new EventHandler(this.BtnPrintPreview_Click);
            // 
            // BTNDesign
            // 
            this.BTNDesign.AccessibleRole = AccessibleRole.PushButton;
            this.BTNDesign.ColorTable = eButtonColor.Office2007WithBackground;
            this.BTNDesign.Location = new Point(171, 65);
            this.BTNDesign.Name = "BTNDesign";
            this.BTNDesign.Size = new Size(71, 32);
            this.BTNDesign.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BTNDesign.TabIndex = 0;
            this.BTNDesign.Text = "طراحي";
            this.BTNDesign.Click += new EventHandler(this.BTNDesign_Click_1);
            // 
            // FRMPrint
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(247, 100);
            this.Controls.Add(this.PanelEx1);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMPrint";
            this.RightToLeft = RightToLeft.Yes;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "چـاپ";
            this.PanelEx1.ResumeLayout(false);
            this.GroupPanel2.ResumeLayout(false);
            this.GroupPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets neither _PrintType nor _Paper, so both keep their enum default values until
        /// something else sets them.
        /// </summary>
        public FRMPrint(string contextGuid) : base(contextGuid)
        {
            this.KeyDown += FRMPrint_KeyDown;
            InitializeComponent();
        }

        /// <summary>
        /// Sets _PrintType but not _Paper, and leaves _DV as the empty view, so the radio handlers
        /// are the only thing that set the paper size.
        /// </summary>
        public FRMPrint(string contextGuid, FRMPrintShow PrintType) : base(contextGuid)
        {
            this.KeyDown += FRMPrint_KeyDown;
            // A failure while building the form is logged and swallowed, so the caller still gets
            // a form object, possibly only partly set up.
            try
            {
                InitializeComponent();
                _PrintType = PrintType;
            }
            catch (Exception ex)
            {
                // Records the exception in the Visual Basic runtime's error state before logging,
                // and clears it afterwards so it does not linger.
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\UI\\FRMPrint.vb", 24);
                ProjectData.ClearProjectError();
            }
        }

        public FRMPrint(string contextGuid, FRMPrintShow PrintType, DataView Dv) : base(contextGuid)
        {
            this.KeyDown += FRMPrint_KeyDown;
            try
            {
                InitializeComponent();
                _PrintType = PrintType;
                _DV = Dv;
                // Needed because the CheckedChanged handlers were not attached when
                // InitializeComponent checked RBTN4; without this, _Paper would keep its default
                // value. With the default layout this picks AllA4Printers.
                if (RBTN4.Checked == true)
                    _Paper = Print.ENPrinterType.AllA4Printers;
                else if (RBTN5.Checked == true)
                    _Paper = Print.ENPrinterType.AllA5Printers;
                else if (RBTN8.Checked == true)
                    _Paper = Print.ENPrinterType.RecieptPrinter8cm;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\UI\\FRMPrint.vb", 43);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// _DS is stored here. The print handlers read _DV, which is taken from the first table of
        /// Ds when it has one.
        /// </summary>
        public FRMPrint(string contextGuid, FRMPrintShow PrintType, DataSet Ds) : base(contextGuid)
        {
            this.KeyDown += FRMPrint_KeyDown;
            try
            {
                InitializeComponent();
                _PrintType = PrintType;
                _DS = Ds;
                // A null DataSet or one with no tables leaves _DV as the empty view from the field
                // initializer, so the reports receive a view with no rows.
                if (Ds != null && Ds.Tables.Count > 0)
                    _DV = Ds.Tables[0].DefaultView;
                if (RBTN4.Checked == true)
                    _Paper = Print.ENPrinterType.AllA4Printers;
                else if (RBTN5.Checked == true)
                    _Paper = Print.ENPrinterType.AllA5Printers;
                else if (RBTN8.Checked == true)
                    _Paper = Print.ENPrinterType.RecieptPrinter8cm;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\UI\\FRMPrint.vb", 62);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Stores the ID in _ID; the print handlers shown here do not read it, and _DV stays the
        /// empty view.
        /// </summary>
        public FRMPrint(string contextGuid, int ID, FRMPrintShow PrintType) : base(contextGuid)
        {
            this.KeyDown += FRMPrint_KeyDown;
            try
            {
                InitializeComponent();
                _PrintType = PrintType;
                _ID = ID;
                if (RBTN4.Checked == true)
                    _Paper = Print.ENPrinterType.AllA4Printers;
                else if (RBTN5.Checked == true)
                    _Paper = Print.ENPrinterType.AllA5Printers;
                else if (RBTN8.Checked == true)
                    _Paper = Print.ENPrinterType.RecieptPrinter8cm;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\UI\\FRMPrint.vb", 81);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Shows an on-screen preview of the report chosen by _PrintType. It uses the current
        /// _Paper, so a paper change made after the form opened takes effect.
        /// </summary>
        private void BtnPrintPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // Every data report gets _DV twice, once in its constructor and once through
                // AddView, before the preview call.
                switch (_PrintType)
                {
                    case FRMPrintShow.FRMInbox:
                        {
                            var InboxReport = new Inbox(_Paper, _DV);
                            InboxReport.AddView(_DV);
                            InboxReport.PrintPreview();
                            break;
                        }

                    case FRMPrintShow.FRMOutbox:
                        {
                            var OutboxReport = new Outbox(_Paper, _DV);
                            OutboxReport.AddView(_DV);
                            OutboxReport.PrintPreview();
                            break;
                        }

                    case FRMPrintShow.FRMSent:
                        {
                            var SentReport = new Sent(_Paper, _DV);
                            SentReport.AddView(_DV);
                            SentReport.PrintPreview();
                            break;
                        }

                    case FRMPrintShow.FRMBulk:
                        {
                            var BulkReport = new Bulk(_Paper, _DV);
                            BulkReport.AddView(_DV);
                            BulkReport.PrintPreview();
                            break;
                        }

                    // The Log report is built from the paper size alone and is given no view.
                    case FRMPrintShow.FRMLog:
                        {
                            var LogReport = new Log(_Paper);
                            LogReport.PrintPreview();
                            break;
                        }

                    case FRMPrintShow.FRMPhoneBook:
                        {
                            var PhoneBookReport = new PhoneBook(_Paper, _DV);
                            PhoneBookReport.AddView(_DV);
                            PhoneBookReport.PrintPreview();
                            break;
                        }

                    // Unknown report types do nothing and show no message.
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any error from building or previewing the report is shown to the user instead of
                // being thrown, so the dialog stays open.
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                MessageBox.Show(ex2.Message, "پيغام سيستم");
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Same dispatch as the preview handler, but ends with Print(), which sends the report to
        /// the printer instead of the screen.
        /// </summary>
        private void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_PrintType)
                {
                    case FRMPrintShow.FRMInbox:
                        {
                            var InboxReport = new Inbox(_Paper, _DV);
                            InboxReport.AddView(_DV);
                            InboxReport.Print();
                            break;
                        }

                    case FRMPrintShow.FRMOutbox:
                        {
                            var OutboxReport = new Outbox(_Paper, _DV);
                            OutboxReport.AddView(_DV);
                            OutboxReport.Print();
                            break;
                        }

                    case FRMPrintShow.FRMSent:
                        {
                            var SentReport = new Sent(_Paper, _DV);
                            SentReport.AddView(_DV);
                            SentReport.Print();
                            break;
                        }

                    case FRMPrintShow.FRMBulk:
                        {
                            var BulkReport = new Bulk(_Paper, _DV);
                            BulkReport.AddView(_DV);
                            BulkReport.Print();
                            break;
                        }

                    case FRMPrintShow.FRMLog:
                        {
                            var LogReport = new Log(_Paper);
                            LogReport.Print();
                            break;
                        }

                    case FRMPrintShow.FRMPhoneBook:
                        {
                            var PhoneBookReport = new PhoneBook(_Paper, _DV);
                            PhoneBookReport.AddView(_DV);
                            PhoneBookReport.Print();
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                MessageBox.Show(ex2.Message, "پيغام سيستم");
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Same dispatch again, ending with Design(), so the layout is edited against the same
        /// paper size and data the print would use.
        /// </summary>
        private void BTNDesign_Click_1(object sender, EventArgs e)
        {
            try
            {
                switch (_PrintType)
                {
                    case FRMPrintShow.FRMInbox:
                        {
                            var InboxReport = new Inbox(_Paper, _DV);
                            InboxReport.AddView(_DV);
                            InboxReport.Design();
                            break;
                        }

                    case FRMPrintShow.FRMOutbox:
                        {
                            var OutboxReport = new Outbox(_Paper, _DV);
                            OutboxReport.AddView(_DV);
                            OutboxReport.Design();
                            break;
                        }

                    case FRMPrintShow.FRMSent:
                        {
                            var SentReport = new Sent(_Paper, _DV);
                            SentReport.AddView(_DV);
                            SentReport.Design();
                            break;
                        }

                    case FRMPrintShow.FRMBulk:
                        {
                            var BulkReport = new Bulk(_Paper, _DV);
                            BulkReport.AddView(_DV);
                            BulkReport.Design();
                            break;
                        }

                    case FRMPrintShow.FRMLog:
                        {
                            var LogReport = new Log(_Paper);
                            LogReport.Design();
                            break;
                        }

                    case FRMPrintShow.FRMPhoneBook:
                        {
                            var PhoneBookReport = new PhoneBook(_Paper, _DV);
                            PhoneBookReport.AddView(_DV);
                            PhoneBookReport.Design();
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                MessageBox.Show(ex2.Message, "پيغام سيستم");
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Escape closes the dialog; other keys are ignored here.
        /// </summary>
        private void FRMPrint_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        /// <summary>
        /// Works out _Paper from all three buttons instead of only this one. When A4 and A5 swap,
        /// both handlers fire, and whichever fires last sets _Paper to match the button that ends
        /// up checked.
        /// </summary>
        private void RBTN4_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (RBTN4.Checked == true)
                    _Paper = Print.ENPrinterType.AllA4Printers;
                else if (RBTN5.Checked == true)
                    _Paper = Print.ENPrinterType.AllA5Printers;
                else if (RBTN8.Checked == true)
                    _Paper = Print.ENPrinterType.RecieptPrinter8cm;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex2, "", "RBTN4_CheckedChanged", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\UI\\FRMPrint.vb", 227);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Mirrors the RBTN4 handler exactly, so the result does not depend on which of the two
        /// handlers runs first.
        /// </summary>
        private void RBTN5_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (RBTN4.Checked == true)
                    _Paper = Print.ENPrinterType.AllA4Printers;
                else if (RBTN5.Checked == true)
                    _Paper = Print.ENPrinterType.AllA5Printers;
                else if (RBTN8.Checked == true)
                    _Paper = Print.ENPrinterType.RecieptPrinter8cm;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex2 = ex;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex2, "", "RBTN5_CheckedChanged", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\UI\\FRMPrint.vb", 241);
                ProjectData.ClearProjectError();
            }
        }
    }
}
