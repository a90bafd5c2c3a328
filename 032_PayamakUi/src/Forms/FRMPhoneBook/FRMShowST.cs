/*
 * Shows a fixed-size, right-to-left summary of phone-number counts. The counting constructor
 * writes seven integers into labels and shows one of two banners depending on whether any numbers
 * were added. The only button closes the form with a Cancel result, and any exception is logged
 * rather than rethrown.
 */
using DevComponents.DotNetBar;
using FormCustom.Cache;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace PayamakUi.Forms.FRMPhoneBook;

public class FRMShowST : CacheBaseForm
{
    private IContainer components;
    internal PanelEx PanelEx1;
    internal Label LblSuccess;
    internal Label LabelX8;
    internal Label LabelX7;
    internal Label LabelX6;
    internal Label LabelX5;
    internal Label LabelX4;
    internal Label LabelX3;
    internal Label Lblcancel;
    internal Label LabelX9;
    internal Label AddCount;
    internal Label OkCount;
    internal Label RepeatCount;
    internal Label FalseCount;
    internal Label IranCelCount;
    internal Label AvalCount;
    internal Label LblKolCount;
    internal ButtonX ButtonX1;

    /// <summary>
    /// Leaves every count label at its default "0" and both banners hidden.
    /// </summary>
    public FRMShowST(string contextGuid) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Counts are displayed unchecked. Add alone picks the banner: Add = 3 shows LblSuccess, while
    /// Add = 0 or a negative value shows Lblcancel. A caught exception can leave the form partly
    /// filled.
    /// </summary>
    public FRMShowST(string contextGuid,int Kol, int Add, int  Correct, int Hamrah, int Irancel, int  InCorrect, int  Reapeat) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            if (Add > 0)
                LblSuccess.Visible = true;
            else
            {
                Lblcancel.Visible = true;
            }

            LblKolCount.Text = Kol.ToString();
            AddCount.Text = Add.ToString();
            OkCount.Text = Correct.ToString();
            AvalCount.Text = Hamrah.ToString();
            IranCelCount.Text = Irancel.ToString();
            FalseCount.Text = InCorrect.ToString();
            RepeatCount.Text = Reapeat.ToString();

        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void ButtonX1_Click(object sender, EventArgs e)
    {
        try
        {
            // Cancel is returned on every dismissal, so DialogResult carries no outcome.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The null-conditional call skips disposal while components is null.
        components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FRMShowST));
        PanelEx1 = new PanelEx();
        ButtonX1 = new ButtonX();
        AddCount = new Label();
        OkCount = new Label();
        RepeatCount = new Label();
        FalseCount = new Label();
        IranCelCount = new Label();
        AvalCount = new Label();
        LblKolCount = new Label();
        LabelX9 = new Label();
        LabelX8 = new Label();
        LabelX7 = new Label();
        LabelX6 = new Label();
        LabelX5 = new Label();
        LabelX4 = new Label();
        LabelX3 = new Label();
        Lblcancel = new Label();
        LblSuccess = new Label();
        PanelEx1.SuspendLayout();
        SuspendLayout();
        //
        // PanelEx1
        //
        PanelEx1.CanvasColor = SystemColors.Control;
        PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        PanelEx1.Controls.Add(ButtonX1);
        PanelEx1.Controls.Add(AddCount);
        PanelEx1.Controls.Add(OkCount);
        PanelEx1.Controls.Add(RepeatCount);
        PanelEx1.Controls.Add(FalseCount);
        PanelEx1.Controls.Add(IranCelCount);
        PanelEx1.Controls.Add(AvalCount);
        PanelEx1.Controls.Add(LblKolCount);
        PanelEx1.Controls.Add(LabelX9);
        PanelEx1.Controls.Add(LabelX8);
        PanelEx1.Controls.Add(LabelX7);
        PanelEx1.Controls.Add(LabelX6);
        PanelEx1.Controls.Add(LabelX5);
        PanelEx1.Controls.Add(LabelX4);
        PanelEx1.Controls.Add(LabelX3);
        PanelEx1.Controls.Add(Lblcancel);
        PanelEx1.Controls.Add(LblSuccess);
        PanelEx1.DisabledBackColor = Color.Empty;
        PanelEx1.Dock = DockStyle.Fill;
        PanelEx1.Location = new Point(0, 0);
        PanelEx1.Name = "PanelEx1";
        PanelEx1.Size = new Size(344, 356);
        PanelEx1.Style.Alignment = StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.TabIndex = 0;
        //
        // ButtonX1
        //
        ButtonX1.AccessibleRole = AccessibleRole.PushButton;
        ButtonX1.ColorTable = eButtonColor.Office2007WithBackground;
        ButtonX1.Image = (Image)resources.GetObject("ButtonX1.Image");
        ButtonX1.Location = new Point(3, 321);
        ButtonX1.Name = "ButtonX1";
        ButtonX1.Size = new Size(39, 32);
        ButtonX1.Style = eDotNetBarStyle.StyleManagerControlled;
        ButtonX1.TabIndex = 1;
        ButtonX1.Click += new EventHandler(ButtonX1_Click);
        //
        // AddCount
        //
        AddCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        AddCount.ForeColor = Color.DarkRed;
        AddCount.Location = new Point(97, 98);
        AddCount.Name = "AddCount";
        AddCount.Size = new Size(64, 23);
        AddCount.TabIndex = 17;
        AddCount.Text = "0";
        //
        // OkCount
        //
        OkCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        OkCount.ForeColor = Color.DarkRed;
        OkCount.Location = new Point(97, 139);
        OkCount.Name = "OkCount";
        OkCount.Size = new Size(64, 23);
        OkCount.TabIndex = 16;
        OkCount.Text = "0";
        //
        // RepeatCount
        //
        RepeatCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        RepeatCount.ForeColor = Color.DarkRed;
        RepeatCount.Location = new Point(97, 312);
        RepeatCount.Name = "RepeatCount";
        RepeatCount.Size = new Size(64, 23);
        RepeatCount.TabIndex = 15;
        RepeatCount.Text = "0";
        //
        // FalseCount
        //
        FalseCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        FalseCount.ForeColor = Color.DarkRed;
        FalseCount.Location = new Point(97, 270);
        FalseCount.Name = "FalseCount";
        FalseCount.Size = new Size(64, 23);
        FalseCount.TabIndex = 14;
        FalseCount.Text = "0";
        //
        // IranCelCount
        //
        IranCelCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        IranCelCount.ForeColor = Color.DarkRed;
        IranCelCount.Location = new Point(97, 223);
        IranCelCount.Name = "IranCelCount";
        IranCelCount.Size = new Size(64, 23);
        IranCelCount.TabIndex = 13;
        IranCelCount.Text = "0";
        //
        // AvalCount
        //
        AvalCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        AvalCount.ForeColor = Color.DarkRed;
        AvalCount.Location = new Point(97, 183);
        AvalCount.Name = "AvalCount";
        AvalCount.Size = new Size(64, 23);
        AvalCount.TabIndex = 12;
        AvalCount.Text = "0";
        //
        // LblKolCount
        //
        LblKolCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LblKolCount.ForeColor = Color.DarkRed;
        LblKolCount.Location = new Point(97, 57);
        LblKolCount.Name = "LblKolCount";
        LblKolCount.Size = new Size(64, 23);
        LblKolCount.TabIndex = 11;
        LblKolCount.Text = "0";
        //
        // LabelX9
        //
        LabelX9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX9.Location = new Point(195, 226);
        LabelX9.Name = "LabelX9";
        LabelX9.Size = new Size(138, 23);
        LabelX9.TabIndex = 10;
        LabelX9.Text = "تعداد شماره های ایرانسل :";
        LabelX9.TextAlign = ContentAlignment.MiddleLeft;
        //
        // LabelX8
        //
        LabelX8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX8.Location = new Point(195, 183);
        LabelX8.Name = "LabelX8";
        LabelX8.Size = new Size(138, 23);
        LabelX8.TabIndex = 9;
        LabelX8.Text = "تعداد شماره های همراه اول :";
        LabelX8.TextAlign = ContentAlignment.MiddleLeft;
        //
        // LabelX7
        //
        LabelX7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX7.Location = new Point(195, 312);
        LabelX7.Name = "LabelX7";
        LabelX7.Size = new Size(138, 23);
        LabelX7.TabIndex = 8;
        LabelX7.Text = "تعداد شماره های تکراری :";
        LabelX7.TextAlign = ContentAlignment.MiddleLeft;
        //
        // LabelX6
        //
        LabelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX6.Location = new Point(195, 270);
        LabelX6.Name = "LabelX6";
        LabelX6.Size = new Size(138, 23);
        LabelX6.TabIndex = 7;
        LabelX6.Text = "تعدادشماره های نادرست :";
        LabelX6.TextAlign = ContentAlignment.MiddleLeft;
        //
        // LabelX5
        //
        LabelX5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX5.Location = new Point(195, 139);
        LabelX5.Name = "LabelX5";
        LabelX5.Size = new Size(138, 23);
        LabelX5.TabIndex = 6;
        LabelX5.Text = "تعداد شماره های صحیح :";
        LabelX5.TextAlign = ContentAlignment.MiddleLeft;
        //
        // LabelX4
        //
        LabelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX4.Location = new Point(195, 98);
        LabelX4.Name = "LabelX4";
        LabelX4.Size = new Size(138, 23);
        LabelX4.TabIndex = 5;
        LabelX4.Text = "تعداد شماره های اضافه شده :";
        LabelX4.TextAlign = ContentAlignment.MiddleLeft;
        //
        // LabelX3
        //
        LabelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX3.Location = new Point(195, 57);
        LabelX3.Name = "LabelX3";
        LabelX3.Size = new Size(138, 23);
        LabelX3.TabIndex = 4;
        LabelX3.Text = "تعداد کل شماره های وارده :";
        LabelX3.TextAlign = ContentAlignment.MiddleLeft;
        //
        // Lblcancel
        //
        Lblcancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Lblcancel.ForeColor = Color.Crimson;
        Lblcancel.Location = new Point(160, 12);
        Lblcancel.Name = "Lblcancel";
        Lblcancel.Size = new Size(173, 23);
        Lblcancel.TabIndex = 2;
        Lblcancel.Text = "ثبت شماره  ها انجام نشد";
        Lblcancel.Visible = false;
        //
        // LblSuccess
        //
        LblSuccess.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LblSuccess.ForeColor = Color.SeaGreen;
        LblSuccess.Location = new Point(97, 12);
        LblSuccess.Name = "LblSuccess";
        LblSuccess.Size = new Size(237, 23);
        LblSuccess.TabIndex = 1;
        LblSuccess.Text = "ثبت شماره ها با موفقیت انجام شد\r\n";
        LblSuccess.Visible = false;
        //
        // FRMShowST
        //
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(344, 356);
        Controls.Add(PanelEx1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FRMShowST";
        RightToLeft = RightToLeft.Yes;
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        PanelEx1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
