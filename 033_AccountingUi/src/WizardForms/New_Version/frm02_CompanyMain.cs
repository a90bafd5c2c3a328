/*
 * A wizard form edits a company's name. The constructor fills the text box from the passed
 * company. Clicking OK or pressing Return runs SaveAsync. SaveAsync gives a company with an empty
 * Guid a new Guid and its first ordinal, or asks an existing company's user to confirm. It then
 * writes the name, saves, and reports the outcome through FiscalYear. The back label raises a back
 * request, and closing the form disposes it.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingDal.SqlServerMaliYearClass;
using DevComponents.DotNetBar;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.WizardForms.New_Version;

public class frm02_CompanyMain : frmWizardBaseFrom
{
    /// <summary>
    /// Lets Dispose run its body once, since FormClosed calls Dispose(true) before any later
    /// disposal.
    /// </summary>
    bool _isDisposed;
    public bool IsDisposed =>
        _isDisposed || base.IsDisposed;

    SqlCompany _company;

    /// <summary>
    /// The finally block runs on every path, including an early return after the user declines. So
    /// lblOK is always re-enabled and the response is always raised, with res empty unless an
    /// exception was caught.
    /// </summary>
    async Task SaveAsync()
    {
        ReturnedSaveFuncInfo res = new();
        try
        {
            // Blocks repeat clicks while the confirmation dialog or save is pending.
            lblOK.Enabled = false;

            // An empty Guid marks a new company, which is saved without asking.
            if(_company.Guid == Guid.Empty)
            {
                _company.Guid = Guid.NewGuid();
                _company.SetFirstOrdinal();
            }
            else
            {
                var msg = Utilities.GetTranslate("آیا مایل به اعمال تغییرات هستید؟");
                var dr = await new FrmShowErrorMessage
                    (
                        ContextGuid,
                        msg,
                        Utilities.GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo,
                        true
                    )
                    .ShowAsync(this);

                // Any answer other than Yes leaves the company unchanged.
                if (dr != DialogResult.Yes)
                    return;
            }

            _company.Name = txtTitle.Text;
            _company.Save(ContextGuid);
        }
        catch (Exception ex)
        {
            // The exception is both logged and stored in res, so the response raised in finally
            // carries the failure.
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        finally
        {
            lblOK.Enabled = true;
            await FiscalYear.RaiseOnActionResponseAsync
                (
                    res, 
                    Utilities.GetTranslate("خطا در ثبت اطلاعات شرکت")
                );
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // A second call, for example from framework disposal after FormClosed, returns here.
            if (_isDisposed)
                return;

            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public frm02_CompanyMain
        (
            string contextGuid, 
            SqlCompany company, 
            FiscalYearHolder holder
        )
        :
        base(contextGuid, holder)

    {
        try
        {
            InitializeComponent();
            _company = company;
            
            // A null company or a null name leaves the box empty.
            txtTitle.Text = _company?.Name ?? "";
            txtTitle.Focus();
            txtTitle.SelectAll();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private async void lblOK_Click(object sender, EventArgs e)
    {
        await SaveAsync();
    }
    private async void lblBack_Click(object sender, EventArgs e)
    {
        try
        {
            await FiscalYear.RaiseOnBackRequest(sender, e);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private async void Title_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Only Return triggers a save; other keys are ignored here.
            if (e.KeyCode != Keys.Return)
                return;
            await SaveAsync();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    private void txtTitle_Enter(object sender, EventArgs e)
    {
        txtTitle.BackColor = 
            ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
    }
    private void txtTitle_Leave(object sender, EventArgs e)
    {
        txtTitle.BackColor =
            ApllicationSettings.APPSettings.TXTColorLosetFocuse;
    }

    private void frm02_CompanyMain_FormClosed
        (
            object sender, 
            FormClosedEventArgs e
        )
    {
        // Releases the form as soon as it closes.
        Dispose(true);
    }

    private System.ComponentModel.IContainer components;
    internal TextBox txtTitle;
    internal Label Label1;
    private PanelEx panelEx1;
    private Label lblOK;
    private PanelEx panelEx2;
    private Label lblBack;

    /// <summary>
    /// Builds the controls and wires the handlers above. The Enter, KeyDown and Leave events go to
    /// txtTitle, and the Click events go to both labels.
    /// </summary>
    private void InitializeComponent()
    {
        txtTitle = new TextBox();
        Label1 = new Label();
        panelEx1 = new PanelEx();
        lblOK = new Label();
        panelEx2 = new PanelEx();
        lblBack = new Label();
        panelEx1.SuspendLayout();
        panelEx2.SuspendLayout();
        SuspendLayout();
        // 
        // txtTitle
        // 
        txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        txtTitle.Location = new Point(11, 33);
        txtTitle.Name = "txtTitle";
        txtTitle.Size = new Size(320, 27);
        txtTitle.TabIndex = 0;
        txtTitle.Enter += new EventHandler(txtTitle_Enter);
        txtTitle.KeyDown += new KeyEventHandler(Title_KeyDown);
        txtTitle.Leave += new EventHandler(txtTitle_Leave);
        // 
        // Label1
        // 
        Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label1.AutoSize = true;
        Label1.BackColor = Color.Transparent;
        Label1.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Label1.ForeColor = Color.FromArgb(65, 81, 220);
        Label1.Location = new Point(238, 6);
        Label1.Name = "Label1";
        Label1.Size = new Size(97, 24);
        Label1.TabIndex = 3;
        Label1.Text = "[عنوان شرکت]";
        // 
        // panelEx1
        // 
        panelEx1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        panelEx1.CanvasColor = Color.Transparent;
        panelEx1.Controls.Add(lblOK);
        panelEx1.DisabledBackColor = Color.Empty;
        panelEx1.Location = new Point(11, 410);
        panelEx1.Margin = new Padding(4, 5, 4, 5);
        panelEx1.Name = "panelEx1";
        panelEx1.Size = new Size(319, 33);
        panelEx1.Style.BackColor1.Color = Color.FromArgb(65, 81, 220);
        panelEx1.Style.BackColor2.Color = Color.FromArgb(65, 81, 220);
        panelEx1.Style.Border = eBorderType.SingleLine;
        panelEx1.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
        panelEx1.Style.CornerDiameter = 12;
        panelEx1.Style.CornerType = eCornerType.Rounded;
        panelEx1.TabIndex = 45;
        // 
        // lblOK
        // 
        lblOK.Cursor = Cursors.Hand;
        lblOK.Dock = DockStyle.Fill;
        lblOK.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        lblOK.ForeColor = Color.White;
        lblOK.Location = new Point(0, 0);
        lblOK.Margin = new Padding(4, 0, 4, 0);
        lblOK.Name = "lblOK";
        lblOK.Size = new Size(319, 33);
        lblOK.TabIndex = 0;
        lblOK.Text = "[تایید]";
        lblOK.TextAlign = ContentAlignment.MiddleCenter;
        lblOK.Click += new EventHandler(lblOK_Click);
        // 
        // panelEx2
        // 
        panelEx2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        panelEx2.CanvasColor = Color.Transparent;
        panelEx2.Controls.Add(lblBack);
        panelEx2.DisabledBackColor = Color.Empty;
        panelEx2.Location = new Point(11, 448);
        panelEx2.Margin = new Padding(4, 5, 4, 5);
        panelEx2.Name = "panelEx2";
        panelEx2.Size = new Size(319, 33);
        panelEx2.Style.BackColor1.Color = Color.Transparent;
        panelEx2.Style.BackColor2.Color = Color.Transparent;
        panelEx2.Style.Border = eBorderType.SingleLine;
        panelEx2.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
        panelEx2.Style.BorderWidth = 2;
        panelEx2.Style.CornerDiameter = 12;
        panelEx2.Style.CornerType = eCornerType.Rounded;
        panelEx2.TabIndex = 46;
        // 
        // lblBack
        // 
        lblBack.Cursor = Cursors.Hand;
        lblBack.Dock = DockStyle.Fill;
        lblBack.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        lblBack.ForeColor = Color.FromArgb(65, 81, 220);
        lblBack.Location = new Point(0, 0);
        lblBack.Margin = new Padding(4, 0, 4, 0);
        lblBack.Name = "lblBack";
        lblBack.Size = new Size(319, 33);
        lblBack.TabIndex = 0;
        lblBack.Text = "[بازگشت به صفحه انتخاب سال مالی]";
        lblBack.TextAlign = ContentAlignment.MiddleCenter;
        lblBack.Click += new EventHandler(lblBack_Click);
        // 
        // frm02_CompanyMain
        // 
        AutoScaleDimensions = new SizeF(8F, 20F);
        AutoScaleMode = AutoScaleMode.Font;
        BackgroundImage = AccountingUi.Properties.Resources.RightSide;
        ClientSize = new Size(342, 485);
        ControlBox = false;
        Controls.Add(panelEx1);
        Controls.Add(panelEx2);
        Controls.Add(txtTitle);
        Controls.Add(Label1);
        Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        FormBorderStyle = FormBorderStyle.None;
        Margin = new Padding(4, 5, 4, 5);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frm02_CompanyMain";
        StartPosition = FormStartPosition.CenterScreen;
        TransparencyKey = Color.Gainsboro;
        FormClosed += new FormClosedEventHandler(frm02_CompanyMain_FormClosed);
        panelEx1.ResumeLayout(false);
        panelEx2.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
