/*
 * A filter dialog for product reports: the user picks a date range in UcDate1, and the button
 * opens FRMRPTProductsGlobal modally with those dates, the report type and the menu access. Redraw
 * stacks the date control and button, sizes the form to fit and centres it vertically; it runs on
 * load, when the date control resizes or changes visibility, and on function keys. Closing the
 * form disposes it, and a flag makes repeated Dispose calls do nothing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.products;

[DesignerGenerated]
public class FRMFilterRPTProductsGlobal : CacheBaseForm
{
    /// <summary>
    /// Set once in the constructor; it picks the window title and is passed on to the report form.
    /// </summary>
    private RPTProductsReportType _type;

    private System.ComponentModel.Container components;
    internal UCDate UcDate1;
    internal DevComponents.DotNetBar.ButtonX BTNGozaresh;
    internal RadioButton RadioButton1;
    internal RadioButton RadioButton3;
    internal RadioButton RB6;
    internal RadioButton RB3;
    internal DevComponents.DotNetBar.PanelEx PanelEx1;

    public IMenuAccess Access { get; private set; }

    /// <summary>
    /// Any exception is logged and swallowed, so the form can end up only partly set up.
    /// </summary>
    public FRMFilterRPTProductsGlobal(string contextGuid, RPTProductsReportType Type, IMenuAccess menu) : base(contextGuid)
    {
        try
        {
            // Must run first, because UcDate1 is created here and is null before this call.
            InitializeComponent();
            Access = menu;
            UcDate1.ContextGuid = contextGuid;
            _type = Type;
            // Runs after _type is assigned, because the title depends on it.
            SetFormTitle();

        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }

    }

    private void BTNGozaresh_Click(object sender, EventArgs e)
    {
        try
        {
            // The dates are read when the button is clicked, so the latest range is used.
            FRMRPTProductsGlobal fr = new FRMRPTProductsGlobal(ContextGuid, UcDate1.Date1, UcDate1.Date2, _type, Access);
            Utilities.CheckVisibility(this);
            fr.ShowDialog(this);
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            fr.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void Redraw()
    {
        try
        {
            // With the designer sizes and the date control visible, the control goes at 6, the
            // button at 6+181+6=193, and the form height is 193+37+40=270. If the date control is
            // hidden, the button sits at 6.
            int lastTop = 6;
            if (UcDate1.Visible)
            {
                UcDate1.Top = lastTop;
                lastTop += UcDate1.Height + 6;
            }
            BTNGozaresh.Top = lastTop;

            lastTop += BTNGozaresh.Height;
            lastTop += 40;

            Height = lastTop;

            AutoScroll = true;

            // Centres the form vertically on the primary screen. For example, a screen 1080 high
            // and a form 270 high give Top = 540−135 = 405.
            Top = (int)(((double)Screen.PrimaryScreen.Bounds.Height / 2) - ((double)lastTop / 2));

            Refresh();
        }
        catch (Exception x)
        {
            Log.Error(x, "");
        }
    }

    private void UcDate1_Resize(object sender, EventArgs e)
    {
        Redraw();
    }

    private void UcDate1_VisibleChanged(object sender, EventArgs e)
    {
        Redraw();
    }

    private void FRMFilterTarazeHesab_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Key codes 112 to 123 are F1 to F12. F10 is marked handled so it gets no further
            // default processing, and every function key is passed to the date control.
            if ((int)e.KeyCode is >= 112 and <= 123)
            {
                if (e.KeyCode == Keys.F10)
                    e.Handled = true;
                Redraw();
                UcDate1.GotoMonth(e);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void FRMFilterTarazeHesab_Load(object sender, EventArgs e)
    {
        Redraw();
    }

    private void SetFormTitle()
    {
        try
        {
            // Only Basic_Products_Profit sets a title; every other type keeps the title from
            // InitializeComponent.
            switch (_type)
            {
                case RPTProductsReportType.Basic_Products_Profit:
                    Text = "گزارش سود یا زیان کالاها";
                    break;
                case RPTProductsReportType.Basic_Products_Packets: 
                    break;
                case RPTProductsReportType.Trial_Balance_Products: 
                    break;
                case RPTProductsReportType.Counting_Inventory_Products: 
                    break;
                case RPTProductsReportType.Counting_Inventory_Value_Products: 
                    break;
                case RPTProductsReportType.Counting_Inventory_Value_Products_Derivation: 
                    break;
                case RPTProductsReportType.Movement_Duration_Products: 
                    break;
                case RPTProductsReportType.Restricting_Asset_Levels_Products: 
                    break;
                case RPTProductsReportType.Show_Previous_Year_Statistics_Products: 
                    break;
                case RPTProductsReportType.Pom_Test_Recommendation_Products: 
                    break;
                case RPTProductsReportType.Products_Daily_Report: 
                    break;
                case RPTProductsReportType.Movement_Order_Products: 
                    break;
                case RPTProductsReportType.Residual_Value_Production_Products: 
                    break;
                case RPTProductsReportType.Surplus_Products: 
                    break;
                case RPTProductsReportType.Discard_Products: 
                    break;
                case RPTProductsReportType.Accounting_Subject_To_Product: 
                    break;
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private void FRMFilterRPTProductsGlobal_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Closing the form disposes it straight away, so it cannot be shown again after that.
        Dispose(true);
    }


    private bool _isDisposed = false;

    /// <summary>
    /// This hides the base property with new, so code that holds the form as a base type reads only
    /// base.IsDisposed.
    /// </summary>
    public new bool IsDisposed
    {
        get
        {
            return base.IsDisposed || _isDisposed;
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Dispose can run both from FormClosed and from the caller (for example an owner
            // calling Dispose after ShowDialog); this flag turns the second call into a no-op.
            if (_isDisposed) return;
            _isDisposed = true;
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// KeyPreview is set to true here, so the form's KeyDown handler sees keys before the focused
    /// control does.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.BTNGozaresh = new DevComponents.DotNetBar.ButtonX();
        this.RadioButton1 = new RadioButton();
        this.RadioButton3 = new RadioButton();
        this.RB6 = new RadioButton();
        this.RB3 = new RadioButton();
        this.UcDate1 = new UCDate();
        this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.PanelEx1.SuspendLayout();
        this.SuspendLayout();
        // 
        // BTNGozaresh
        // 
        this.BTNGozaresh.AccessibleRole = AccessibleRole.PushButton;
        this.BTNGozaresh.Location = new Point(12, 233);
        this.BTNGozaresh.Name = "BTNGozaresh";
        this.BTNGozaresh.Size = new Size(594, 37);
        this.BTNGozaresh.TabIndex = 4;
        this.BTNGozaresh.Text = "تهیه گزارش";
        this.BTNGozaresh.Click += new EventHandler(this.BTNGozaresh_Click);
        // 
        // RadioButton1
        // 
        this.RadioButton1.BackColor = Color.Transparent;
        this.RadioButton1.Checked = true;
        this.RadioButton1.Location = new Point(383, 19);
        this.RadioButton1.Name = "RadioButton1";
        this.RadioButton1.Size = new Size(119, 24);
        this.RadioButton1.TabIndex = 0;
        this.RadioButton1.TabStop = true;
        this.RadioButton1.Text = "دو ستونه";
        this.RadioButton1.UseVisualStyleBackColor = false;
        // 
        // RadioButton3
        // 
        this.RadioButton3.BackColor = Color.Transparent;
        this.RadioButton3.Location = new Point(135, 19);
        this.RadioButton3.Name = "RadioButton3";
        this.RadioButton3.Size = new Size(94, 24);
        this.RadioButton3.TabIndex = 0;
        this.RadioButton3.Text = "شش ستونه";
        this.RadioButton3.UseVisualStyleBackColor = false;
        // 
        // RB6
        // 
        this.RB6.BackColor = Color.Transparent;
        this.RB6.Location = new Point(135, 19);
        this.RB6.Name = "RB6";
        this.RB6.Size = new Size(94, 24);
        this.RB6.TabIndex = 0;
        this.RB6.Text = "شش ستونه";
        this.RB6.UseVisualStyleBackColor = false;
        // 
        // RB3
        // 
        this.RB3.BackColor = Color.Transparent;
        this.RB3.Checked = true;
        this.RB3.Location = new Point(313, 19);
        this.RB3.Name = "RB3";
        this.RB3.Size = new Size(119, 24);
        this.RB3.TabIndex = 1;
        this.RB3.TabStop = true;
        this.RB3.Text = "سه ستونه";
        this.RB3.UseVisualStyleBackColor = false;
        // 
        // UcDate1
        // 
        this.UcDate1.AllowCollapse = true;
        this.UcDate1.Date1 = new DateTime(2021, 3, 18, 0, 0, 0, 0);
        this.UcDate1.Date2 = new DateTime(2021, 3, 18, 23, 59, 59, 0);
        this.UcDate1.Enable = true;
        this.UcDate1.EnableLast30 = true;
        this.UcDate1.Location = new Point(12, 12);
        this.UcDate1.Name = "UcDate1";
        this.UcDate1.RightToLeft = RightToLeft.Yes;
        this.UcDate1.SanadType = 0;
        this.UcDate1.SelectionType = GardeshHesab.Custom;
        this.UcDate1.Size = new Size(598, 181);
        this.UcDate1.TabIndex = 2;
        this.UcDate1.VisibleChanged += new EventHandler(this.UcDate1_VisibleChanged);
        this.UcDate1.Resize += new EventHandler(this.UcDate1_Resize);
        // 
        // PanelEx1
        // 
        this.PanelEx1.CanvasColor = SystemColors.Control;
        this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.PanelEx1.Controls.Add(this.BTNGozaresh);
        this.PanelEx1.Controls.Add(this.UcDate1);
        this.PanelEx1.Dock = DockStyle.Fill;
        this.PanelEx1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        this.PanelEx1.Location = new Point(0, 0);
        this.PanelEx1.Name = "PanelEx1";
        this.PanelEx1.Size = new Size(618, 282);
        this.PanelEx1.Style.Alignment = StringAlignment.Center;
        this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.PanelEx1.Style.BorderWidth = 5;
        this.PanelEx1.Style.CornerDiameter = 10;
        this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.PanelEx1.Style.GradientAngle = 90;
        this.PanelEx1.TabIndex = 9;
        // 
        // FRMFilterRPTProductsGlobal
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(618, 282);
        this.Controls.Add(this.PanelEx1);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FRMFilterRPTProductsGlobal";
        this.RightToLeft = RightToLeft.Yes;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "تراز حسابها";
        this.FormClosed += new FormClosedEventHandler(this.FRMFilterRPTProductsGlobal_FormClosed);
        this.Load += new EventHandler(this.FRMFilterTarazeHesab_Load);
        this.KeyDown += new KeyEventHandler(this.FRMFilterTarazeHesab_KeyDown);
        this.PanelEx1.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
