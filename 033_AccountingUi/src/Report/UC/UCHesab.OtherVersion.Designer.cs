using Microsoft.VisualBasic.CompilerServices;
using AccountingDal.Access.Interfaces;
using Serilog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public class UCHesab : UserControl, IHasContext
{
    private short _HType = 1;

    public Guid _HGuid;

    private bool _Enable;

    private bool _SpecialCustomer;


    private string _contextGuid;


    private Container components;

    internal UCPanel UcHesabSelect1;

    internal Panel PanelButtomHesabDes;

    internal Panel PanelTopHesabType;

    internal RadioButton RBOther;

    internal RadioButton RBHazine;

    internal RadioButton RBCustomers;

    internal RadioButton RBBardasht;

    internal Panel Panel2;

    internal RadioButton RBAll;

    internal RadioButton RBSpecial;

    internal RadioButton RBBank;

    internal RadioButton RBSandogh;

    internal Panel PanelHesabSpecial;

    internal Button BTNElectHesab;

    internal LinkLabel LBLHesabName;

    public UCHesab()
    {
        InitializeComponent();
        UcHesabSelect1.MainPanel.Controls.Add(PanelButtomHesabDes);
        UcHesabSelect1.MainPanel.Controls.Add(PanelTopHesabType);
        Panel2.Visible = false;
    }

    public void UcHesabSelect1_Resize(object sender, EventArgs e)
    {
        Size = UcHesabSelect1.Size;
    }

    public Guid HGuid
    {
        get
        {
            if (EnalbleControl && Visible)
            {
                return _HGuid;
            }

            return Guid.Empty;
        }
        set
        {
            try
            {
                _HGuid = value;
                LBLHesabName.Text = EntityCache.Business.Accounting.TafsilBusiness.Get(ContextGuid, _HGuid)?.Name;

                RefreshForm();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

    public string HesabName
    {
        get
        {
            return EntityCache.Business.Accounting.TafsilBusiness.Get(ContextGuid, _HGuid)?.Name ?? "";
        }
    }

    public short HType
    {
        get
        {
            if (!EnalbleControl)
            {
                return 0;
            }

            short hType = 0;
            if (RBCustomers.Checked)
            {
                hType = 1;
                RBAll.Text = "کلیه اشخاص";
                RBSpecial.Text = "یک شخص بخصوص";
            }
            else if (RBBardasht.Checked)
            {
                hType = 3;
                RBAll.Text = "کلیه برداشتها";
                RBSpecial.Text = "یک برداشت خاص";
            }
            else if (RBHazine.Checked)
            {
                hType = 2;
                RBAll.Text = "کلیه هزینه ها";
                RBSpecial.Text = "یک هزینه خاص";
            }
            else if (RBBank.Checked)
            {
                hType = 5;
                RBAll.Text = "کلیه بانکها";
                RBSpecial.Text = "یک بانک خاص";
            }
            else if (RBSandogh.Checked)
            {
                hType = 4;
                RBAll.Text = "کلیه صندوقها";
                RBSpecial.Text = "یک صندوق خاص";
            }
            else
            {
                hType = 10;
                RBAll.Text = "کلیه حسابهای متفرقه";
                RBSpecial.Text = "یک حساب متفرقه خاص";
            }

            return hType;
        }
        set
        {
            switch (value)
            {
                case 5:
                    RBBank.Checked = true;
                    break;
                case 3:
                    RBBardasht.Checked = true;
                    break;
                case 1:
                    RBCustomers.Checked = true;
                    break;
                case 2:
                    RBHazine.Checked = true;
                    break;
                case 10:
                    RBOther.Checked = true;
                    break;
                case 4:
                    RBSandogh.Checked = true;
                    break;
                default:
                    RBCustomers.Checked = true;
                    break;
            }

            if (_HType != value)
            {
                HGuid = Guid.Empty;
            }

            _HType = value;
            RefreshForm();
        }
    }

    public void RBCode_CheckedChanged(object sender, EventArgs e)
    {
        if (EnalbleControl)
            HType = HType;
    }

    public void RBSpecial_CheckedChanged(object sender, EventArgs e)
    {
        if (RBAll.Checked)
        {
            HGuid = Guid.Empty;
        }

        PanelHesabSpecial.Visible = RBSpecial.Checked;
    }

    public bool EnalbleControl
    {
        get
        {
            _Enable = UcHesabSelect1.Expand;
            return _Enable;
        }
        set
        {
            try
            {
                UcHesabSelect1.Expand = value;
                _Enable = value;
                RefreshForm();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

    public void UCHesab_Load(object sender, EventArgs e)
    {
        Size = UcHesabSelect1.Size;
    }

    public void LBLHesabName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        BTNElectHesab.PerformClick();
    }

    public void BTNElectHesab_Click(object sender, EventArgs e)
    {
        try
        {
            switch (HType)
            {
                case 5:
                {
                    var frmBankHesabMain = new Bank.BankDefenition.FrmBankHesabMain(ContextGuid, Access, true);
                    if (frmBankHesabMain.ShowDialog(this) == DialogResult.OK)
                    {
                        HGuid = frmBankHesabMain.SelectedGuid;
                    }

                    frmBankHesabMain.Dispose();
                    break;
                }

                case 3:
                {
                    var fRMBardashtMain = new Bardasht.FRMBardashtMain(ContextGuid, true, Access);
                    if (fRMBardashtMain.ShowDialog(this) == DialogResult.OK)
                    {
                        HGuid = fRMBardashtMain.SelectedGuid;
                    }

                    fRMBardashtMain.Dispose();
                    break;
                }

                case 1:
                {
                    var frmCustomerMainNew = new Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
                    if (frmCustomerMainNew.ShowDialog(this) == DialogResult.OK)
                    {
                        HGuid = frmCustomerMainNew.SelectedGuid;
                    }

                    frmCustomerMainNew.Dispose();
                    break;
                }

                case 2:
                {
                    var fRMHazineMain = new Hazine.FRMHazineMain(ContextGuid, Access, true);
                    if (fRMHazineMain.ShowDialog(this) == DialogResult.OK)
                    {
                        HGuid = fRMHazineMain.SelectedGuid;
                    }

                    fRMHazineMain.Dispose();
                    break;
                }

                case 4:
                {
                    var fRMSandoghMain = new Sandogh.FRMSandoghMain(ContextGuid, true, Access);
                    if (fRMSandoghMain.ShowDialog(this) == DialogResult.OK)
                    {
                        HGuid = fRMSandoghMain.Guid;
                    }

                    fRMSandoghMain.Dispose();
                    break;
                }

                default:
                {
                    var fRMTafsil_Main = new AccountingUi.Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, Access);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (fRMTafsil_Main.ShowDialog(this) == DialogResult.OK)
                    {
                        var tafsil = EntityCache.Business.Accounting.TafsilBusiness.Get(ContextGuid, fRMTafsil_Main.SelectedGuid);
                        HType = (short)tafsil.HType;
                        HGuid = tafsil.Guid;
                    }

                    fRMTafsil_Main.Dispose();
                    break;
                }
            }

            RefreshForm();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void RefreshForm()
    {
        try
        {
            if (EnalbleControl)
            {
                if ((RBAll.Checked && HGuid == Guid.Empty) || (RBSpecial.Checked && HGuid == Guid.Empty))
                {
                    UcHesabSelect1.HeaderText2 = RBAll.Text;
                }
                else
                {
                    UcHesabSelect1.HeaderText2 = "گردش حساب " + LBLHesabName.Text;
                }
            }
            else
            {
                UcHesabSelect1.HeaderText2 = "غیر فعال";
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void UcHesabSelect1_OnCollapse()
    {
        RefreshForm();
    }

    public string HeaderText
    {
        get
        {
            return UcHesabSelect1.HeaderText;
        }

        set
        {
            UcHesabSelect1.HeaderText = value;
        }
    }

    public IMenuAccess Access { get; set; }

    public string ContextGuid
    {
        get
        {
            return _contextGuid;
        }
        set
        {
            _contextGuid = value;
            UcHesabSelect1.ContextGuid = _contextGuid;
        }
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            components?.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.PanelButtomHesabDes = new System.Windows.Forms.Panel();
        this.PanelHesabSpecial = new System.Windows.Forms.Panel();
        this.LBLHesabName = new System.Windows.Forms.LinkLabel();
        this.BTNElectHesab = new System.Windows.Forms.Button();
        this.RBSpecial = new System.Windows.Forms.RadioButton();
        this.RBAll = new System.Windows.Forms.RadioButton();
        this.PanelTopHesabType = new System.Windows.Forms.Panel();
        this.RBBank = new System.Windows.Forms.RadioButton();
        this.RBSandogh = new System.Windows.Forms.RadioButton();
        this.RBOther = new System.Windows.Forms.RadioButton();
        this.RBHazine = new System.Windows.Forms.RadioButton();
        this.RBCustomers = new System.Windows.Forms.RadioButton();
        this.RBBardasht = new System.Windows.Forms.RadioButton();
        this.Panel2 = new System.Windows.Forms.Panel();
        this.UcHesabSelect1 = new AccountingUi.Report.UC.UCPanel();
        this.PanelButtomHesabDes.SuspendLayout();
        this.PanelHesabSpecial.SuspendLayout();
        this.PanelTopHesabType.SuspendLayout();
        this.Panel2.SuspendLayout();
        this.SuspendLayout();

        // PanelButtomHesabDes
        this.PanelButtomHesabDes.BackColor = System.Drawing.Color.Transparent;
        this.PanelButtomHesabDes.Controls.Add(this.PanelHesabSpecial);
        this.PanelButtomHesabDes.Controls.Add(this.RBSpecial);
        this.PanelButtomHesabDes.Controls.Add(this.RBAll);
        this.PanelButtomHesabDes.Location = new System.Drawing.Point(5, 54);
        this.PanelButtomHesabDes.Name = "PanelButtomHesabDes";
        this.PanelButtomHesabDes.Size = new System.Drawing.Size(507, 27);
        this.PanelButtomHesabDes.TabIndex = 1;

        // PanelHesabSpecial
        this.PanelHesabSpecial.Controls.Add(this.LBLHesabName);
        this.PanelHesabSpecial.Controls.Add(this.BTNElectHesab);
        this.PanelHesabSpecial.Location = new System.Drawing.Point(3, 0);
        this.PanelHesabSpecial.Name = "PanelHesabSpecial";
        this.PanelHesabSpecial.Size = new System.Drawing.Size(324, 29);
        this.PanelHesabSpecial.TabIndex = 3;

        // LBLHesabName
        this.LBLHesabName.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
        this.LBLHesabName.Location = new System.Drawing.Point(40, 6);
        this.LBLHesabName.Name = "LBLHesabName";
        this.LBLHesabName.Size = new System.Drawing.Size(281, 19);
        this.LBLHesabName.TabIndex = 3;
        this.LBLHesabName.TabStop = true;
        this.LBLHesabName.Text = "برای انتخاب حساب کلیک کنید";
        this.LBLHesabName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LBLHesabName_LinkClicked);

        // BTNElectHesab
        this.BTNElectHesab.Location = new System.Drawing.Point(3, 1);
        this.BTNElectHesab.Name = "BTNElectHesab";
        this.BTNElectHesab.Size = new System.Drawing.Size(37, 23);
        this.BTNElectHesab.TabIndex = 2;
        this.BTNElectHesab.Text = "...";
        this.BTNElectHesab.UseVisualStyleBackColor = true;
        this.BTNElectHesab.Click += new System.EventHandler(this.BTNElectHesab_Click);

        // RBSpecial
        this.RBSpecial.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
        this.RBSpecial.Location = new System.Drawing.Point(266, 3);
        this.RBSpecial.Name = "RBSpecial";
        this.RBSpecial.Size = new System.Drawing.Size(149, 22);
        this.RBSpecial.TabIndex = 1;
        this.RBSpecial.Text = "شخص بخصوص";
        this.RBSpecial.UseVisualStyleBackColor = true;
        this.RBSpecial.CheckedChanged += new System.EventHandler(this.RBSpecial_CheckedChanged);

        // RBAll
        this.RBAll.Checked = true;
        this.RBAll.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
        this.RBAll.Location = new System.Drawing.Point(352, 3);
        this.RBAll.Name = "RBAll";
        this.RBAll.Size = new System.Drawing.Size(149, 22);
        this.RBAll.TabIndex = 0;
        this.RBAll.TabStop = true;
        this.RBAll.Text = "کلیه اشخاص";
        this.RBAll.UseVisualStyleBackColor = true;
        this.RBAll.CheckedChanged += new System.EventHandler(this.RBSpecial_CheckedChanged);

        // PanelTopHesabType
        this.PanelTopHesabType.BackColor = System.Drawing.Color.Transparent;
        this.PanelTopHesabType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.PanelTopHesabType.Controls.Add(this.RBBank);
        this.PanelTopHesabType.Controls.Add(this.RBSandogh);
        this.PanelTopHesabType.Controls.Add(this.RBOther);
        this.PanelTopHesabType.Controls.Add(this.RBHazine);
        this.PanelTopHesabType.Controls.Add(this.RBCustomers);
        this.PanelTopHesabType.Controls.Add(this.RBBardasht);
        this.PanelTopHesabType.Location = new System.Drawing.Point(5, 3);
        this.PanelTopHesabType.Name = "PanelTopHesabType";
        this.PanelTopHesabType.Size = new System.Drawing.Size(503, 51);
        this.PanelTopHesabType.TabIndex = 0;

        // RBBank
        this.RBBank.BackColor = System.Drawing.Color.Transparent;
        this.RBBank.Location = new System.Drawing.Point(310, 25);
        this.RBBank.Name = "RBBank";
        this.RBBank.Size = new System.Drawing.Size(104, 24);
        this.RBBank.TabIndex = 5;
        this.RBBank.Text = "بانکها";
        this.RBBank.UseVisualStyleBackColor = false;
        this.RBBank.CheckedChanged += new System.EventHandler(this.RBCode_CheckedChanged);

        // RBSandogh
        this.RBSandogh.BackColor = System.Drawing.Color.Transparent;
        this.RBSandogh.Location = new System.Drawing.Point(200, 25);
        this.RBSandogh.Name = "RBSandogh";
        this.RBSandogh.Size = new System.Drawing.Size(104, 24);
        this.RBSandogh.TabIndex = 4;
        this.RBSandogh.Text = "صندوقها";
        this.RBSandogh.UseVisualStyleBackColor = false;
        this.RBSandogh.CheckedChanged += new System.EventHandler(this.RBCode_CheckedChanged);

        // RBOther
        this.RBOther.BackColor = System.Drawing.Color.Transparent;
        this.RBOther.Location = new System.Drawing.Point(90, 25);
        this.RBOther.Name = "RBOther";
        this.RBOther.Size = new System.Drawing.Size(104, 24);
        this.RBOther.TabIndex = 3;
        this.RBOther.Text = "سایر حسابها";
        this.RBOther.UseVisualStyleBackColor = false;
        this.RBOther.CheckedChanged += new System.EventHandler(this.RBCode_CheckedChanged);

        // RBHazine
        this.RBHazine.BackColor = System.Drawing.Color.Transparent;
        this.RBHazine.Location = new System.Drawing.Point(90, 5);
        this.RBHazine.Name = "RBHazine";
        this.RBHazine.Size = new System.Drawing.Size(104, 24);
        this.RBHazine.TabIndex = 0;
        this.RBHazine.Text = "هزینه ها";
        this.RBHazine.UseVisualStyleBackColor = false;
        this.RBHazine.CheckedChanged += new System.EventHandler(this.RBCode_CheckedChanged);

        // RBCustomers
        this.RBCustomers.BackColor = System.Drawing.Color.Transparent;
        this.RBCustomers.Checked = true;
        this.RBCustomers.Location = new System.Drawing.Point(310, 5);
        this.RBCustomers.Name = "RBCustomers";
        this.RBCustomers.Size = new System.Drawing.Size(104, 24);
        this.RBCustomers.TabIndex = 2;
        this.RBCustomers.TabStop = true;
        this.RBCustomers.Text = "اشخاص";
        this.RBCustomers.UseVisualStyleBackColor = false;
        this.RBCustomers.CheckedChanged += new System.EventHandler(this.RBCode_CheckedChanged);

        // RBBardasht
        this.RBBardasht.BackColor = System.Drawing.Color.Transparent;
        this.RBBardasht.Location = new System.Drawing.Point(200, 5);
        this.RBBardasht.Name = "RBBardasht";
        this.RBBardasht.Size = new System.Drawing.Size(104, 24);
        this.RBBardasht.TabIndex = 1;
        this.RBBardasht.Text = "برداشتها";
        this.RBBardasht.UseVisualStyleBackColor = false;
        this.RBBardasht.CheckedChanged += new System.EventHandler(this.RBCode_CheckedChanged);

        // Panel2
        this.Panel2.BackColor = System.Drawing.SystemColors.Control;
        this.Panel2.Controls.Add(this.PanelTopHesabType);
        this.Panel2.Controls.Add(this.PanelButtomHesabDes);
        this.Panel2.Location = new System.Drawing.Point(0, 32);
        this.Panel2.Name = "Panel2";
        this.Panel2.Size = new System.Drawing.Size(513, 80);
        this.Panel2.TabIndex = 7;

        // UcHesabSelect1
        this.UcHesabSelect1.Expand = true;
        this.UcHesabSelect1.HeaderText = "طرف حساب";
        this.UcHesabSelect1.HeaderText2 = null;
        this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
        this.UcHesabSelect1.Name = "UcHesabSelect1";
        this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.UcHesabSelect1.Size = new System.Drawing.Size(513, 115);
        this.UcHesabSelect1.TabIndex = 1;
        this.UcHesabSelect1.OnCollapseEvent += new System.Action(this.UcHesabSelect1_OnCollapse);
        this.UcHesabSelect1.OnExpandEvent += new System.Action(this.UcHesabSelect1_OnCollapse);
        this.UcHesabSelect1.Resize += new System.EventHandler(this.UcHesabSelect1_Resize);

        // UCHesab
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.Panel2);
        this.Controls.Add(this.UcHesabSelect1);
        this.Name = "UCHesab";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Size = new System.Drawing.Size(513, 118);
        this.PanelButtomHesabDes.ResumeLayout(false);
        this.PanelHesabSpecial.ResumeLayout(false);
        this.PanelTopHesabType.ResumeLayout(false);
        this.Panel2.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
