/*
 * Collects report criteria in a dialog of stacked filter controls for date, number, account,
 * amount and user, and opens the recovery report modally with the chosen filter. The context menu
 * items show or hide each filter control. Any change to a control's visibility or size calls
 * Redraw, which restacks the visible controls and resizes the form to fit them. The constructor
 * runs InitializeComponent before passing the context and access to the child controls, because
 * those fields are null until it has run.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.Entities;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Filters;

namespace AccountingUi.Report.Recover;

[DesignerGenerated]
public class FRMFilterRecovery : FormCustom.AccountingBaseForm
{
    /// <summary>
    /// Read-only views over the child controls' current values, read when the report is requested.
    /// </summary>
    public GardeshHesab Date_SelectionType => UcDate1.SelectionType;

    public DateTime? Date1 => UcDate1.Date1;

    public DateTime? Date2 => UcDate1.Date2;

    /// <summary>
    /// True only when the date control's selection is Last30; any other selection type, including
    /// CustomrNow, gives false.
    /// </summary>
    public bool Date_Last => UcDate1.SelectionType == GardeshHesab.Last30;

    public int Number1 => UcNumber1.Number1;

    public int Number2 => UcNumber1.Number2;

    public Guid CustomerGuid => UcHesab1.HGuid;

    public decimal Price1 => UcPrice1.Price1;

    public decimal Price2 => UcPrice1.Price2;
       
    public Guid CashierGuid => UcUser1.CashierGuid;

    /// <summary>
    /// Menu access given to the constructor and passed on to UcHesab1 and to the report form.
    /// </summary>
    public IMenuAccess Access { get; private set; }

    private void Redraw()
    {
        try
        {
            // Each visible control is placed at lastPosition, which then grows by the control's
            // height plus a 6-pixel gap. For example, with only the 181-pixel date control
            // visible, it sits at 6 and lastPosition becomes 193.
            int lastPosition = 6;
            
            if (UcDate1.Visible)
            {
                UcDate1.Top = lastPosition;
                lastPosition += UcDate1.Height + 6;
            }

            if (UcNumber1.Visible)
            {

                UcNumber1.Top = lastPosition;
                lastPosition += UcNumber1.Height + 6;
            }            

            if (UcHesab1.Visible)
            {
                UcHesab1.Top = lastPosition;
                lastPosition += UcHesab1.Height + 6;
            }

            if (UcPrice1.Visible)
            {
                UcPrice1.Top = lastPosition;
                lastPosition += UcPrice1.Height + 6;
            }

            if (UcUser1.Visible)
            {
                UcUser1.Top = lastPosition;
                lastPosition += UcUser1.Height + 6;
            }

            // With the stacked total L, the form height becomes L + Panel1.Height + 40.
            lastPosition += Panel1.Height;
            lastPosition += 40;

            Height = lastPosition;

            // This works out to L − 6, the bottom edge of the last visible control. With L = 193
            // and a 41-pixel panel, Height is 274 and the panel top is 187.
            Panel1.Top = lastPosition - Panel1.Height - 40 - 6;

            AutoScroll = true;

            // Centres the form vertically on the primary screen, and pins it to the top when the
            // form is taller than the screen.
            Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2.0 - lastPosition / 2.0);

            if (Top < 0)
                Top = 0;

            Refresh();

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public FRMFilterRecovery(string contextGuid, IMenuAccess menu) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            Access = menu;
            UcDate1.ContextGuid = contextGuid;
            UcNumber1.ContextGuid = contextGuid;
            UcHesab1.ContextGuid = contextGuid;
            UcHesab1.Access = menu;
            UcPrice1.ContextGuid = contextGuid;
            UcUser1.ContextGuid = contextGuid;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void FRMFilterRecovery_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Any function key is swallowed and forces the date filter visible. PerformClick
            // toggles the checked state and runs CMSDate_Click.
            if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (!CMSDate.Checked)
                {
                    CMSDate.PerformClick();
                }
            }

            // Every key reaches the date control, and the layout is redrawn after every key, not
            // only after function keys.
            UcDate1.GotoMonth(e);

            Redraw();

            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void FRMFilterRecovery_Load(object sender, EventArgs e)
    {
        Redraw();
    }

    public void UcDate1_Resize(object sender, EventArgs e)
    {
        Redraw();
    }

    public void CMCustomer_Click(object sender, EventArgs e)
    {
        // CheckOnClick has already flipped Checked when Click fires. The resulting visibility
        // change raises VisibleChanged, which redraws the layout.
        UcHesab1.Visible = CMCustomer.Checked;
    }

    public void CMNumber_Click(object sender, EventArgs e)
    {
        UcNumber1.Visible = CMNumber.Checked;
    }

    public void CMPrice_Click(object sender, EventArgs e)
    {
        UcPrice1.Visible = CMPrice.Checked;
    }

    public void CMSDate_Click(object sender, EventArgs e)
    {
        UcDate1.Visible = CMSDate.Checked;
    }

    public void CMUser_Click(object sender, EventArgs e)
    {
        UcUser1.Visible = CMUser.Checked;
    }

    public void BTNGozaresh_Click(object sender, EventArgs e)
    {
        try
        {
            // Only the date and number ranges go into the filter; the account, amount and user
            // values are not read here.
            SaveTempFilter SearchFilter = new SaveTempFilter()
            {
                DateFrom = Date1,
                DateTo = Date2,
                Id2From = Number1,
                Id2To = Number2
            };
            FRMRecovery gozareshPooyeshRecovery = new FRMRecovery(ContextGuid, null, SearchFilter, Access);
            FormCustom.Utilities.CheckVisibility(this, "BTNGozaresh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Recover\\FRMFilterRecovery.cs");
            // Blocks until the report closes. A form shown with ShowDialog is not disposed on
            // close, so it is disposed explicitly afterwards.
            gozareshPooyeshRecovery.ShowDialog(this);
            gozareshPooyeshRecovery.Dispose();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void UcDate1_VisibleChanged(object sender, EventArgs e)
    {
        Redraw();
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            // Releases the designer container, which owns the context menu.
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.Panel1 = new System.Windows.Forms.Panel();
        this.BTNGozaresh = new System.Windows.Forms.Button();
        this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.CMSDate = new System.Windows.Forms.ToolStripMenuItem();
        this.CMNumber = new System.Windows.Forms.ToolStripMenuItem();
        this.CMCustomer = new System.Windows.Forms.ToolStripMenuItem();
        this.CMPrice = new System.Windows.Forms.ToolStripMenuItem();
        this.CMUser = new System.Windows.Forms.ToolStripMenuItem();
        this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.CMSave = new System.Windows.Forms.ToolStripMenuItem();
        this.UcUser1 = new AccountingUi.Report.UC.UCUser();
        this.UcPrice1 = new AccountingUi.Report.UC.UCPrice();
        this.UcHesab1 = new AccountingUi.Report.UC.UCHesab();
        this.UcNumber1 = new AccountingUi.Report.UC.UCNumber();
        this.UcDate1 = new AccountingUi.Report.UC.UCDate();
        this.Panel1.SuspendLayout();
        this.ContextMenuStrip1.SuspendLayout();
        this.SuspendLayout();
        //
        //Panel1
        //
        this.Panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
        this.Panel1.Controls.Add(this.BTNGozaresh);
        this.Panel1.Location = new System.Drawing.Point(12, 215);
        this.Panel1.Name = "Panel1";
        this.Panel1.Size = new System.Drawing.Size(514, 41);
        this.Panel1.TabIndex = 7;
        //
        //BTNGozaresh
        //
        this.BTNGozaresh.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
        this.BTNGozaresh.Location = new System.Drawing.Point(3, 3);
        this.BTNGozaresh.Name = "BTNGozaresh";
        this.BTNGozaresh.Size = new System.Drawing.Size(508, 37);
        this.BTNGozaresh.TabIndex = 0;
        this.BTNGozaresh.Text = "[تهیه گزارش]";
        this.BTNGozaresh.UseVisualStyleBackColor = true;
        this.BTNGozaresh.Click += new System.EventHandler(this.BTNGozaresh_Click);
        //
        //ContextMenuStrip1
        //
        this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            CMSDate,
            CMNumber,
            CMCustomer,
            CMPrice,
            CMUser,
            ToolStripSeparator1,
            CMSave
        });
        this.ContextMenuStrip1.Name = "ContextMenuStrip1";
        this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ContextMenuStrip1.Size = new System.Drawing.Size(170, 142);
        //
        //CMSDate
        //
        this.CMSDate.Checked = true;
        this.CMSDate.CheckOnClick = true;
        this.CMSDate.CheckState = System.Windows.Forms.CheckState.Checked;
        this.CMSDate.Name = "CMSDate";
        this.CMSDate.Size = new System.Drawing.Size(169, 22);
        this.CMSDate.Text = "نمایش تاریخ";
        this.CMSDate.Click += new System.EventHandler(this.CMSDate_Click);
        //
        //CMNumber
        //
        this.CMNumber.Checked = true;
        this.CMNumber.CheckOnClick = true;
        this.CMNumber.CheckState = System.Windows.Forms.CheckState.Checked;
        this.CMNumber.Name = "CMNumber";
        this.CMNumber.Size = new System.Drawing.Size(169, 22);
        this.CMNumber.Text = "نمایش شماره";
        this.CMNumber.Click += new System.EventHandler(this.CMNumber_Click);
        //
        //CMCustomer
        //
        this.CMCustomer.Checked = true;
        this.CMCustomer.CheckOnClick = true;
        this.CMCustomer.CheckState = System.Windows.Forms.CheckState.Checked;
        this.CMCustomer.Name = "CMCustomer";
        this.CMCustomer.Size = new System.Drawing.Size(169, 22);
        this.CMCustomer.Text = "نمایش طرف حساب";
        this.CMCustomer.Click += new System.EventHandler(this.CMCustomer_Click);
        //
        //CMPrice
        //
        this.CMPrice.Checked = true;
        this.CMPrice.CheckOnClick = true;
        this.CMPrice.CheckState = System.Windows.Forms.CheckState.Checked;
        this.CMPrice.Name = "CMPrice";
        this.CMPrice.Size = new System.Drawing.Size(169, 22);
        this.CMPrice.Text = "نمایش مبلغ";
        this.CMPrice.Click += new System.EventHandler(this.CMPrice_Click);
        //
        //CMUser
        //
        this.CMUser.Checked = true;
        this.CMUser.CheckOnClick = true;
        this.CMUser.CheckState = System.Windows.Forms.CheckState.Checked;
        this.CMUser.Name = "CMUser";
        this.CMUser.Size = new System.Drawing.Size(169, 22);
        this.CMUser.Text = "نمایش کاربر";
        this.CMUser.Click += new System.EventHandler(this.CMUser_Click);
        //
        //ToolStripSeparator1
        //
        this.ToolStripSeparator1.Name = "ToolStripSeparator1";
        this.ToolStripSeparator1.Size = new System.Drawing.Size(166, 6);
        //
        //CMSave
        //
        this.CMSave.Name = "CMSave";
        this.CMSave.Size = new System.Drawing.Size(169, 22);
        this.CMSave.Text = "ذخیره تنظیمات فرم";
        //
        //UcUser1
        //
        this.UcUser1.ContextGuid = null;
        this.UcUser1.Enable = true;
        this.UcUser1.Location = new System.Drawing.Point(11, 130);
        this.UcUser1.Name = "UcUser1";
        this.UcUser1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.UcUser1.Size = new System.Drawing.Size(513, 62);
        this.UcUser1.TabIndex = 11;
        this.UcUser1.VisibleChanged += new System.EventHandler(this.UcDate1_VisibleChanged);
        this.UcUser1.Resize += new System.EventHandler(this.UcDate1_Resize);
        //
        //UcPrice1
        //
        this.UcPrice1.ContextGuid = null;
        this.UcPrice1.Enable = true;
        this.UcPrice1.HeaderText = "مبلغ";
        this.UcPrice1.Location = new System.Drawing.Point(12, 104);
        this.UcPrice1.Name = "UcPrice1";
        this.UcPrice1.Price1 = Conversions.ToDecimal(0);
        this.UcPrice1.Price2 = Conversions.ToDecimal("99999999999999");
        this.UcPrice1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.UcPrice1.SearchType = UC.ENNumberSelectionType.Between;
        this.UcPrice1.Size = new System.Drawing.Size(513, 61);
        this.UcPrice1.TabIndex = 10;
        this.UcPrice1.VisibleChanged += new System.EventHandler(this.UcDate1_VisibleChanged);
        this.UcPrice1.Resize += new System.EventHandler(this.UcDate1_Resize);
        //
        //UcHesab1
        //
        this.UcHesab1.Access = null;
        this.UcHesab1.ContextGuid = null;
        this.UcHesab1.EnalbleControl = true;
        this.UcHesab1.HeaderText = "[طرف حساب]";
        this.UcHesab1.HGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.UcHesab1.HType = 1;
        this.UcHesab1.Location = new System.Drawing.Point(11, 75);
        this.UcHesab1.Name = "UcHesab1";
        this.UcHesab1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.UcHesab1.Size = new System.Drawing.Size(513, 115);
        this.UcHesab1.TabIndex = 9;
        this.UcHesab1.VisibleChanged += new System.EventHandler(this.UcDate1_VisibleChanged);
        this.UcHesab1.Resize += new System.EventHandler(this.UcDate1_Resize);
        //
        //UcNumber1
        //
        this.UcNumber1.ContextGuid = null;
        this.UcNumber1.Enable = true;
        this.UcNumber1.Location = new System.Drawing.Point(12, 46);
        this.UcNumber1.Name = "UcNumber1";
        this.UcNumber1.Number1 = -1;
        this.UcNumber1.Number2 = 2147483647;
        this.UcNumber1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.UcNumber1.SearchType = UC.ENNumberSelectionType.Equel;
        this.UcNumber1.Size = new System.Drawing.Size(513, 60);
        this.UcNumber1.TabIndex = 8;
        this.UcNumber1.VisibleChanged += new System.EventHandler(this.UcDate1_VisibleChanged);
        this.UcNumber1.Resize += new System.EventHandler(this.UcDate1_Resize);
        //
        //UcDate1
        //
        this.UcDate1.AllowCollapse = true;
        this.UcDate1.ContextGuid = null;
        this.UcDate1.Date1 = new System.DateTime(2024, 2, 18, 0, 0, 0, 0);
        this.UcDate1.Date2 = new System.DateTime(2024, 2, 18, 23, 59, 59, 0);
        this.UcDate1.Enable = true;
        this.UcDate1.EnableDate = true;
        this.UcDate1.EnableLast30 = false;
        this.UcDate1.Location = new System.Drawing.Point(11, 12);
        this.UcDate1.Name = "UcDate1";
        this.UcDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.UcDate1.SanadType = 0;
        this.UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.CustomrNow;
        this.UcDate1.Size = new System.Drawing.Size(513, 181);
        this.UcDate1.TabIndex = 2;
        this.UcDate1.VisibleChanged += new System.EventHandler(this.UcDate1_VisibleChanged);
        this.UcDate1.Resize += new System.EventHandler(this.UcDate1_Resize);
        //
        //frm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(536, 268);
        this.ContextMenuStrip = this.ContextMenuStrip1;
        this.Controls.Add(this.UcUser1);
        this.Controls.Add(this.UcPrice1);
        this.Controls.Add(this.UcHesab1);
        this.Controls.Add(this.UcNumber1);
        this.Controls.Add(this.Panel1);
        this.Controls.Add(this.UcDate1);
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FRMFilterRecovery";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "[گزارش بازیابی اسناد و فاکتورها]";
        this.Load += new System.EventHandler(this.FRMFilterRecovery_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMFilterRecovery_KeyDown);
        this.Panel1.ResumeLayout(false);
        this.ContextMenuStrip1.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    /// <summary>
    /// Assigned by InitializeComponent and null before it runs.
    /// </summary>
    internal UC.UCDate UcDate1;
    internal Panel Panel1;
    internal Button BTNGozaresh;
    internal UC.UCNumber UcNumber1;
    internal UC.UCHesab UcHesab1;
    internal UC.UCPrice UcPrice1;
    internal UC.UCUser UcUser1;
    internal ContextMenuStrip ContextMenuStrip1;
    internal ToolStripMenuItem CMSDate;
    internal ToolStripMenuItem CMNumber;
    internal ToolStripMenuItem CMCustomer;
    internal ToolStripMenuItem CMPrice;
    internal ToolStripMenuItem CMUser;
    internal ToolStripSeparator ToolStripSeparator1;
    internal ToolStripMenuItem CMSave;
    private IContainer components;
}
