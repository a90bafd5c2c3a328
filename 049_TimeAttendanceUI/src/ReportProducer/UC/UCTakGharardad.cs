/*
 * A WinForms user control for choosing one contract (GharardadNew) from a list form and showing
 * its number and full name. The constructor builds the designer layout and then moves the row
 * panel into the collapsible header panel. The "..." button opens FrmGharardadList, waits for it
 * to close, and takes its SelectedGharardad as ClsGharardad. Setting the read-only number box's
 * text fires TextChanged, which refreshes the name label from ClsGharardad. Handler exceptions are
 * logged, not rethrown.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Forms.Gharardads;

namespace TimeAttendanceUI.ReportProducer.UC;

public class UCTakGharardad : UserControl, IHasContext
{

    public string ContextGuid { get; set; }
    public GharardadNew ClsGharardad { get; set; }
    /// <summary>
    /// Passed on to FrmGharardadList each time the list is opened.
    /// </summary>
    private bool ShiftProgrammableOnly;
    private System.Drawing.Font _font;
    private System.ComponentModel.IContainer components;
    private UCPanel ucPanel1;
    private PanelEx panelEx1;
    private LabelX lblname;
    private LabelX labelX2;
    private ButtonX BTNMore;
    private LabelX labelX1;
    private TextBoxX TxtGharardodNo;

    public UCTakGharardad(string contextGuid, System.Drawing.Font font,
        TimeAttendanceSettings setting, bool pShiftProgrammableOnly = false)
    {
        try
        {
            ContextGuid = contextGuid;
            // Starts as an empty contract carrying the context, so ClsGharardad is not null before
            // the user picks one.
            ClsGharardad = new GharardadNew { ContextGuid = contextGuid };
            InitializeComponent();
            _font = font;
            ShiftProgrammableOnly = pShiftProgrammableOnly;
            // InitializeComponent added panelEx1 to this control; adding it to panelMain moves it
            // there. Top = 0 replaces its designer offset of 29.
            ucPanel1.panelMain.Controls.Add(panelEx1);
            panelEx1.Top = 0;

        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Shows or collapses the inner panel through its Expand flag.
    /// </summary>
    public bool EnalbleControl
    {
        get { return ucPanel1.Expand; }
        set { ucPanel1.Expand = value; }
    }

    public string HeaderText
    {
        get => ucPanel1.HeaderText2;
        set => ucPanel1.HeaderText2 = value;
    }

    private void UCTakGHarardad_Load(object sender, EventArgs e)
    {
        try
        {
            // MaximumSize is 600x64, so the designer's 600x167 panel size gives 600x64 here.
            Size = ucPanel1.Size;
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
        }
    }

    private async void BTNMore_Click(object sender, EventArgs e)
    {
        try
        {
            TxtGharardodNo.Focus();
            var frm = new FrmGharardadList(ContextGuid, _font, true, ShiftProgrammableOnly);
            // Waits for the list form to close before reading its selection.
            await frm.ShowAsync(this);
            lblname.ResetText();
            TxtGharardodNo.Text = "";
            // A null selection leaves ClsGharardad null and both fields blank.
            ClsGharardad = frm.SelectedGharardad;
            if (ClsGharardad == null)
            {
                FMessageBox.Show("قراردادی انتخاب نشده است", "انتخاب قرارداد",
                    FMessageBox.FMessageBoxButtons.OK,
                    FMessageBox.FMessageBoxIcon.Information);
                return;
            }
            lblname.Text = ClsGharardad?.FullName;
            // Setting the text fires TextChanged, which sets lblname again from the same contract.
            TxtGharardodNo.Text = ClsGharardad.No;
            frm.Dispose();
            frm.Close();
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
        }
    }

    private void TxtGharardodNo_Enter(object sender, EventArgs e)
    {
        try
        {
            // Yellow marks the focused number box. Leave restores white.
            TxtGharardodNo.BackColor = System.Drawing.Color.Yellow;
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
        }
    }

    private void TxtGharardodNo_Leave(object sender, EventArgs e)
    {
        try
        {
            TxtGharardodNo.BackColor = System.Drawing.Color.White;
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
        }
    }

    private async void TxtGharardodNo_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // The name is shown only while the current contract has a non-empty number.
            if (!string.IsNullOrEmpty(ClsGharardad?.No))
            {
                lblname.Text = ClsGharardad?.FullName;
            }
            else
            {
                lblname.Text = "";
            }
        }
        catch (Exception ex)
        {
            ErrorLogInstance.StartLog(ex);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The number box is ReadOnly, so its text changes only through BTNMore_Click.
    /// </summary>
    private void InitializeComponent()
    {
        panelEx1 = new PanelEx();
        lblname = new LabelX();
        labelX2 = new LabelX();
        BTNMore = new ButtonX();
        labelX1 = new LabelX();
        TxtGharardodNo = new TextBoxX();
        ucPanel1 = new UCPanel();
        panelEx1.SuspendLayout();
        SuspendLayout();
        // 
        // panelEx1
        // 
        panelEx1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        panelEx1.Controls.Add(lblname);
        panelEx1.Controls.Add(labelX2);
        panelEx1.Controls.Add(BTNMore);
        panelEx1.Controls.Add(labelX1);
        panelEx1.Controls.Add(TxtGharardodNo);
        panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        panelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
        panelEx1.Location = new System.Drawing.Point(0, 29);
        panelEx1.Margin = new Padding(0);
        panelEx1.Name = "panelEx1";
        panelEx1.Size = new System.Drawing.Size(600, 34);
        panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        panelEx1.Style.Border = eBorderType.SingleLine;
        panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        panelEx1.Style.GradientAngle = 90;
        panelEx1.TabIndex = 2;
        // 
        // lblname
        // 
        lblname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblname.BackgroundStyle.CornerType = eCornerType.Square;
        lblname.ForeColor = System.Drawing.Color.DarkRed;
        lblname.Location = new System.Drawing.Point(3, 7);
        lblname.Name = "lblname";
        lblname.RightToLeft = RightToLeft.Yes;
        lblname.Size = new System.Drawing.Size(260, 23);
        lblname.TabIndex = 7;
        lblname.Text = "----------";
        // 
        // labelX2
        // 
        labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        labelX2.BackgroundStyle.CornerType = eCornerType.Square;
        labelX2.Location = new System.Drawing.Point(288, 7);
        labelX2.Name = "labelX2";
        labelX2.RightToLeft = RightToLeft.Yes;
        labelX2.Size = new System.Drawing.Size(71, 23);
        labelX2.TabIndex = 6;
        labelX2.Text = "[نام شخص] :";
        // 
        // BTNMore
        // 
        BTNMore.AccessibleRole = AccessibleRole.PushButton;
        BTNMore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BTNMore.ColorTable = eButtonColor.OrangeWithBackground;
        BTNMore.Location = new System.Drawing.Point(378, 7);
        BTNMore.Name = "BTNMore";
        BTNMore.Size = new System.Drawing.Size(35, 21);
        BTNMore.Style = eDotNetBarStyle.StyleManagerControlled;
        BTNMore.TabIndex = 5;
        BTNMore.Text = "...";
        BTNMore.Click += BTNMore_Click;
        // 
        // labelX1
        // 
        labelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        labelX1.BackgroundStyle.CornerType = eCornerType.Square;
        labelX1.Location = new System.Drawing.Point(497, 7);
        labelX1.Name = "labelX1";
        labelX1.Size = new System.Drawing.Size(85, 23);
        labelX1.TabIndex = 4;
        labelX1.Text = "[شماره قرارداد]: ";
        labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // TxtGharardodNo
        // 
        TxtGharardodNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtGharardodNo.Border.Class = "TextBoxBorder";
        TxtGharardodNo.Border.CornerType = eCornerType.Square;
        TxtGharardodNo.Location = new System.Drawing.Point(424, 7);
        TxtGharardodNo.Name = "TxtGharardodNo";
        TxtGharardodNo.ReadOnly = true;
        TxtGharardodNo.Size = new System.Drawing.Size(64, 21);
        TxtGharardodNo.TabIndex = 3;
        // 
        // ucPanel1
        // 
        ucPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ucPanel1.Expand = true;
        ucPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
        ucPanel1.HeaderText = "";
        ucPanel1.HeaderText2 = "[انتخاب قرارداد]";
        ucPanel1.Location = new System.Drawing.Point(0, 0);
        ucPanel1.Margin = new Padding(0);
        ucPanel1.MaximumSize = new System.Drawing.Size(600, 400);
        ucPanel1.MinimumSize = new System.Drawing.Size(600, 10);
        ucPanel1.Name = "ucPanel1";
        ucPanel1.Size = new System.Drawing.Size(600, 167);
        ucPanel1.TabIndex = 1;
        // 
        // UCTakGharardad
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(panelEx1);
        Controls.Add(ucPanel1);
        Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
        Margin = new Padding(0);
        MaximumSize = new System.Drawing.Size(600, 64);
        MinimumSize = new System.Drawing.Size(600, 10);
        Name = "UCTakGharardad";
        RightToLeft = RightToLeft.Yes;
        Size = new System.Drawing.Size(600, 64);
        Load += UCTakGHarardad_Load;
        panelEx1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
