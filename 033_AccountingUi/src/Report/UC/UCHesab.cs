/*
 * Lets the user pick an account type with radio buttons and then choose either every account of
 * that type or one specific account, hosting its panels inside a collapsible UCPanel. The chosen
 * type is read and written through HType and the chosen account through HGuid; both setters call
 * RefreshForm, which writes a summary into the panel's second header line. Whether the filter
 * counts at all follows the panel's Expand state, exposed as EnalbleControl. Account names are
 * looked up with ContextGuid, so it should be set before HGuid for the label to fill in.
 */
using AccountingDal.Access.Interfaces;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Windows.Forms;

namespace AccountingUi.Report.UC;

public partial class UCHesab : UserControl, IHasContext
{
    /// <summary>
    /// Last type applied through the HType setter; it is compared with new values there to decide
    /// whether the current account selection must be cleared.
    /// </summary>
    private short _HType = (short)HesabType.Customer;
    public UCHesab()
    {
        InitializeComponent();
        // Adding the two designer panels to MainPanel moves them out of Panel2, so Panel2 is left
        // empty and is hidden.
        UcHesabSelect1.MainPanel.Controls.Add(PanelButtomHesabDes);
        UcHesabSelect1.MainPanel.Controls.Add(PanelTopHesabType);
        Panel2.Visible = false;
    }

    public void UcHesabSelect1_Resize(object sender, EventArgs e)
    {
        // The control always takes the size of the inner panel, so collapsing or expanding the
        // panel shrinks or grows this control too.
        Size = UcHesabSelect1.Size;
    }

    public Guid _HGuid;
    public Guid HGuid
    {
        get
        {
            // Callers get Guid.Empty, meaning no specific account, whenever the panel is collapsed
            // or this control is hidden, even though _HGuid keeps the last choice.
            if (EnalbleControl && Visible)
                return _HGuid;
            else
                return Guid.Empty;
        }

        set
        {
            try
            {
                _HGuid = value;
                // Without a ContextGuid no lookup is done and the label keeps its old text; an
                // unknown Guid makes the label text null.
                if (!string.IsNullOrEmpty(ContextGuid))
                    LBLHesabName.Text = EntityCache.Business.Accounting.TafsilBusiness.Get(ContextGuid, _HGuid)?.Name;
                RefreshForm();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }

    public string HesabName
    {
        // Returns an empty string rather than null when no account matches _HGuid.
        get { return EntityCache.Business.Accounting.TafsilBusiness.Get(ContextGuid, _HGuid)?.Name ?? ""; }
    }

    public short HType
    {
        get
        {
            // A collapsed panel reports type 0 instead of any checked radio button.
            if (!EnalbleControl)
                return 0;
            short type;
            // Reading the type also retitles the All and Special radio buttons to match it.
            // RBOther is never tested: any case not listed falls to Other.
            if (RBCustomers.Checked)
            {
                type = (short)HesabType.Customer;
                RBAll.Text = PacketParser.Utilities.GetTranslate("کلیه اشخاص");
                RBSpecial.Text = PacketParser.Utilities.GetTranslate("یک شخص بخصوص");
            }
            else if (RBBardasht.Checked)
            {
                type = (short)HesabType.Bardasht;
                RBAll.Text = PacketParser.Utilities.GetTranslate("کلیه برداشتها");
                RBSpecial.Text = PacketParser.Utilities.GetTranslate("یک برداشت خاص");
            }
            else if (RBHazine.Checked)
            {
                type = (short)HesabType.Hazine;
                RBAll.Text = PacketParser.Utilities.GetTranslate("کلیه هزینه ها");
                RBSpecial.Text = PacketParser.Utilities.GetTranslate("یک هزینه خاص");
            }
            else if (RBBank.Checked)
            {
                type = (short)HesabType.Bank;
                RBAll.Text = PacketParser.Utilities.GetTranslate("کلیه بانکها");
                RBSpecial.Text = PacketParser.Utilities.GetTranslate("یک بانک خاص");
            }
            else if (RBSandogh.Checked)
            {
                type = (short)HesabType.Sandogh;
                RBAll.Text = PacketParser.Utilities.GetTranslate("کلیه صندوقها");
                RBSpecial.Text = PacketParser.Utilities.GetTranslate("یک صندوق خاص");
            }
            else
            {
                type = (short)HesabType.Other;
                RBAll.Text = PacketParser.Utilities.GetTranslate("کلیه حسابهای متفرقه");
                RBSpecial.Text = PacketParser.Utilities.GetTranslate("یک حساب متفرقه خاص");
            }

            return type;
        }

        set
        {
            switch (value)
            {
                case (short)HesabType.Bank:
                    {
                        // Setting Checked raises CheckedChanged, which, while the panel is
                        // expanded, re-enters this setter through RBCode_CheckedChanged.
                        RBBank.Checked = true;
                        break;
                    }

                case (short)HesabType.Bardasht:
                    {
                        RBBardasht.Checked = true;
                        break;
                    }

                case (short)HesabType.Customer:
                    {
                        RBCustomers.Checked = true;
                        break;
                    }

                case (short)HesabType.Hazine:
                    {
                        RBHazine.Checked = true;
                        break;
                    }

                case (short)HesabType.Other:
                    {
                        RBOther.Checked = true;
                        break;
                    }

                case (short)HesabType.Sandogh:
                    {
                        RBSandogh.Checked = true;
                        break;
                    }

                default:
                    {
                        // Unknown values check the Customers button, yet _HType still stores the
                        // unknown value below.
                        RBCustomers.Checked = true;
                        break;
                    }
            }

            // Switching type, for example from Customer to Bank, clears HGuid because the old
            // account belongs to the other type.
            if (_HType != value)
                HGuid = Guid.Empty;
            _HType = value;

            RefreshForm();
        }
    }

    public void RBCode_CheckedChanged(object sender, EventArgs e)
    {
        // Assigning HType to itself makes the getter retitle the All and Special buttons and lets
        // the setter clear the selection if the type changed.
        if (EnalbleControl)
            HType = HType;
    }

    /// <summary>
    /// Handles both RBAll and RBSpecial: choosing All drops any specific account, and the picker
    /// panel is shown only for Special.
    /// </summary>
    public void RBSpecial_CheckedChanged(object sender, EventArgs e)
    {
        if (RBAll.Checked)
            HGuid = Guid.Empty;
        PanelHesabSpecial.Visible = RBSpecial.Checked;
    }

    private bool _Enable = false;
    public bool EnalbleControl
    {
        get
        {
            // The field is refreshed from the panel on every read, so Expand is the real source of
            // the enabled state.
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
                Serilog.Log.Error(ex, "");
            }
        }
    }

    public void UCHesab_Load(object sender, EventArgs e)
    {
        Size = UcHesabSelect1.Size;
    }

    public void LBLHesabName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Clicking the account name opens the same picker as the button.
        BTNElectHesab.PerformClick();
    }

    public void BTNElectHesab_Click(object sender, EventArgs e)
    {
        try
        {
            // Each type opens its own picker form as a modal dialog; HGuid is set only when it
            // returns OK, and the form is disposed afterwards.
            switch (HType)
            {
                case (short)HesabType.Bank:
                    {
                        var Frm = new Bank.BankDefenition.frmBankMain(ContextGuid, Access, true);
                        if (Frm.ShowDialog(this) == DialogResult.OK)
                            HGuid = Frm.Current.Guid;
                        Frm.Dispose();
                        break;
                    }

                case (short)HesabType.Bardasht:
                    {
                        var Frm = new Bardasht.FRMBardashtMain(ContextGuid, true, Access);
                        if (Frm.ShowDialog(this) == DialogResult.OK)
                            HGuid = Frm.SelectedGuid;
                        Frm.Dispose();
                        break;
                    }

                case (short)HesabType.Customer:
                    {
                        var Frm = new AccountingUi.Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
                        if (Frm.ShowDialog(this) == DialogResult.OK)
                            HGuid = Frm.SelectedGuid;
                        Frm.Dispose();
                        break;
                    }

                case (short)HesabType.Hazine:
                    {
                        var Frm = new Hazine.FRMHazineMain(ContextGuid, Access, true);
                        if (Frm.ShowDialog(this) == DialogResult.OK)
                            HGuid = Frm.SelectedGuid;
                        Frm.Dispose();
                        break;
                    }

                case (short)HesabType.Sandogh:
                    {
                        var Frm = new Sandogh.FRMSandoghMain(ContextGuid, true, Access);
                        if (Frm.ShowDialog(this) == DialogResult.OK)
                            HGuid = Frm.Guid;
                        Frm.Dispose();
                        break;
                    }

                default:
                    {
                        var Frm = new Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, Access);
                        // The default branch uses the general account list, so the picked account
                        // may be of any type.
                        FormCustom.Utilities.CheckVisibility(this);
                        if (Frm.ShowDialog(this) == DialogResult.OK)
                        {
                            var Current = EntityCache.Business.Accounting.TafsilBusiness.Get(ContextGuid, Frm.SelectedGuid);
                            // HType must be set before HGuid: a type change clears HGuid in the
                            // HType setter, which would wipe an account assigned earlier.
                            HType = (short)Current.HType;
                            HGuid = Current.Guid;
                        }

                        Frm.Dispose();
                        break;
                    }
            }

            RefreshForm();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void RefreshForm()
    {
        try
        {
            if (EnalbleControl)
            {
                // With no account chosen under either radio button, the header shows the All text;
                // since HGuid reads empty when hidden, a hidden control also falls here.
                if ((RBAll.Checked && HGuid == Guid.Empty) || (RBSpecial.Checked && HGuid == Guid.Empty))
                {
                    UcHesabSelect1.HeaderText2 = RBAll.Text;
                }
                else
                {
                    // The header combines a translated prefix with the label text, which holds the
                    // chosen account's name.
                    UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("گردش حساب ") + LBLHesabName.Text;
                }
            }
            else
            {
                // A collapsed panel shows a fixed translated text instead of any selection.
                UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void UcHesabSelect1_OnCollapse()
    {
        // Rewrites the header so it reflects the collapsed state.
        RefreshForm();
    }

    public string HeaderText
    {
        // Passes through to the panel's main header line; RefreshForm writes only the second line.
        get { return UcHesabSelect1.HeaderText; }

        set { UcHesabSelect1.HeaderText = value; }
    }

    /// <summary>
    /// Passed to each picker form opened by BTNElectHesab_Click.
    /// </summary>
    public IMenuAccess Access { get; set; }

    private string _contextGuid;

    public string ContextGuid
    {
        get
        {
            return _contextGuid;
        }

        set
        {
            _contextGuid = value;
            // The inner panel receives the same context so both work against the same data set.
            UcHesabSelect1.ContextGuid = _contextGuid;
        }
    }
}
