/*
 * A borderless dialog that asks the user which kind of account a payment is for. The user picks
 * one of four buttons; the click handler stores the matching HesabType and sets an OK result, and
 * the caller then reads it through type. Escape gives a Cancel result instead. While the user
 * moves focus between buttons, ChangeST repaints the panel so the focused button's text shows in
 * red.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Khazane.Pardakht;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
public class PardakhtType : FormCustom.AccountingBaseForm
{
    private bool _isDisposed;

    private System.ComponentModel.Container components;

    internal DevComponents.DotNetBar.ButtonX BTNHazine;

    internal DevComponents.DotNetBar.ButtonX BTNCustomers;

    internal DevComponents.DotNetBar.ButtonX BTNBardasht;

    internal DevComponents.DotNetBar.PanelEx PanelEx1;

    internal DevComponents.DotNetBar.ButtonX BTNHesab;

    /// <summary>
    /// Defaults to Customers, so a caller that reads type after a Cancel still gets Customers.
    /// </summary>
    private HesabType _type = HesabType.Customers;

    public PardakhtType(string contextGuid)
        : base(contextGuid)
    {
        InitializeComponent();
        BTNCustomers.Focus();
        // Load repeats these two steps once the form is shown.
        ChangeST(BTNCustomers);
    }

    public HesabType type => _type;

    public void BTNCustomers_Click(object sender, EventArgs e)
    {
        _type = HesabType.Customers;
        // On a form shown with ShowDialog, setting DialogResult closes it and returns OK to the
        // caller.
        DialogResult = DialogResult.OK;
    }

    public void BTNHazine_Click(object sender, EventArgs e)
    {
        _type = HesabType.Hazine;
        DialogResult = DialogResult.OK;
    }

    public void BTNBardasht_Click(object sender, EventArgs e)
    {
        _type = HesabType.Bardasht;
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// KeyPreview is set in InitializeComponent, so Escape reaches this handler even while a button
    /// has focus.
    /// </summary>
    public void PardakhtType_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }

    public void BTNCustomers_GotFocus(object sender, EventArgs e)
    {
        ChangeST(sender);
    }

    public void BTNHazine_GotFocus(object sender, EventArgs e)
    {
        ChangeST(sender);
    }

    public void BTNBardasht_GotFocus(object sender, EventArgs e)
    {
        ChangeST(sender);
    }

    public void PardakhtType_Load(object sender, EventArgs e)
    {
        BTNCustomers.Focus();
        ChangeST(BTNCustomers);
    }

    /// <summary>
    /// Resets every ButtonX in the panel to tan with black text, then turns the sender's text red;
    /// a sender that is not a ButtonX throws, and the error is logged.
    /// </summary>
    private void ChangeST(object sender)
    {
        try
        {
            foreach (Control control in PanelEx1.Controls)
            {
                if (control is ButtonX)
                {
                    ((ButtonX)control).BackColor = Color.Tan;
                    ((ButtonX)control).ForeColor = Color.Black;
                }
            }

            ((ButtonX)sender).ForeColor = Color.Red;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex, "");
        }
    }

    public void BTNHesab_Click(object sender, EventArgs e)
    {
        _type = HesabType.Other;
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Also reports true once this class's Dispose has run.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            // The flag turns repeated Dispose calls into no-ops.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.BTNHazine = new DevComponents.DotNetBar.ButtonX();
        this.BTNCustomers = new DevComponents.DotNetBar.ButtonX();
        this.BTNBardasht = new DevComponents.DotNetBar.ButtonX();
        this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.BTNHesab = new DevComponents.DotNetBar.ButtonX();
        this.PanelEx1.SuspendLayout();
        SuspendLayout();
        this.BTNHazine.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNHazine.BackColor = Color.Tan;
        this.BTNHazine.Font = new System.Drawing.Font("Tahoma", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BTNHazine.Location = new System.Drawing.Point(18, 91);
        this.BTNHazine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.BTNHazine.Name = "BTNHazine";
        this.BTNHazine.Size = new System.Drawing.Size(291, 63);
        this.BTNHazine.TabIndex = 1;
        this.BTNHazine.Text = "[هزینه ها]";
        this.BTNHazine.Click += new System.EventHandler(this.BTNHazine_Click);
        this.BTNHazine.GotFocus += new System.EventHandler(this.BTNHazine_GotFocus);
        this.BTNCustomers.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNCustomers.BackColor = Color.SeaShell;
        this.BTNCustomers.Font = new System.Drawing.Font("Tahoma", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BTNCustomers.Location = new System.Drawing.Point(18, 18);
        this.BTNCustomers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.BTNCustomers.Name = "BTNCustomers";
        this.BTNCustomers.Size = new System.Drawing.Size(291, 63);
        this.BTNCustomers.TabIndex = 0;
        this.BTNCustomers.Text = "[اشخاص]";
        this.BTNCustomers.Click += new System.EventHandler(this.BTNCustomers_Click);
        this.BTNCustomers.GotFocus += new System.EventHandler(this.BTNCustomers_GotFocus);
        this.BTNBardasht.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNBardasht.BackColor = Color.Tan;
        this.BTNBardasht.Font = new System.Drawing.Font("Tahoma", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BTNBardasht.Location = new System.Drawing.Point(18, 163);
        this.BTNBardasht.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.BTNBardasht.Name = "BTNBardasht";
        this.BTNBardasht.Size = new System.Drawing.Size(291, 63);
        this.BTNBardasht.TabIndex = 2;
        this.BTNBardasht.Text = "[برداشت]";
        this.BTNBardasht.Click += new System.EventHandler(this.BTNBardasht_Click);
        this.BTNBardasht.GotFocus += new System.EventHandler(this.BTNBardasht_GotFocus);
        this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.PanelEx1.Controls.Add(this.BTNHesab);
        this.PanelEx1.Controls.Add(this.BTNBardasht);
        this.PanelEx1.Controls.Add(this.BTNCustomers);
        this.PanelEx1.Controls.Add(this.BTNHazine);
        this.PanelEx1.DisabledBackColor = Color.Empty;
        this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PanelEx1.Location = new System.Drawing.Point(0, 0);
        this.PanelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.PanelEx1.Name = "PanelEx1";
        this.PanelEx1.Size = new System.Drawing.Size(327, 322);
        this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.PanelEx1.Style.GradientAngle = 90;
        this.PanelEx1.TabIndex = 0;
        this.BTNHesab.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNHesab.BackColor = Color.Tan;
        this.BTNHesab.Font = new System.Drawing.Font("Tahoma", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BTNHesab.Location = new System.Drawing.Point(18, 235);
        this.BTNHesab.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.BTNHesab.Name = "BTNHesab";
        this.BTNHesab.Size = new System.Drawing.Size(291, 63);
        this.BTNHesab.TabIndex = 3;
        this.BTNHesab.Text = "[سایر حساب ها]";
        this.BTNHesab.Click += new System.EventHandler(this.BTNHesab_Click);
        base.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = Color.BurlyWood;
        base.ClientSize = new System.Drawing.Size(327, 322);
        base.Controls.Add(this.PanelEx1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        base.KeyPreview = true;
        base.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        base.Name = "PardakhtType";
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "PardakhtType";
        this.Load += new System.EventHandler(this.PardakhtType_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PardakhtType_KeyDown);
        this.PanelEx1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
