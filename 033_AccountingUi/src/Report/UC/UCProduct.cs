/*
 * Lets a report user filter on one product by typing its code or picking it in a dialog, with the
 * code and name fields shown inside a collapsible UCPanel. The product is looked up through
 * ProductCompactBusiness, and the panel's second header text is rebuilt from the expand state and
 * the chosen product. Handlers write `Enable = Enable` purely to trigger that rebuild. Set
 * ContextGuid first, because every lookup and the selection dialog receive it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using EntityCache.Business.Products;
using EntityCache.Business;

namespace AccountingUi.Report.UC;

public partial class UCProduct
{
    /// <summary>
    /// Last Guid passed to SetProductGuid, where Guid.Empty means no product is chosen.
    /// </summary>
    private Guid _PRDGuid;
    private bool _Enable = false;
    public AccountingDal.Access.Interfaces.IMenuAccess Access { get; set; }
    public UCProduct()
    {
        InitializeComponent();
        // Moves the code and name panel out of this control and into the UCPanel body so it
        // collapses with it; Top is reset to 0 because the designer placed it at 32.
        UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
        PanelDescriptionMai.Top = 0;
    }
    public bool Enable
    {
        get
        {
            return _Enable;
        }

        set
        {
            // The assigned value is ignored and the state is read from UcHesabSelect1.Expand
            // instead, which is why assigning Enable to itself works as a refresh.
            _Enable = UcHesabSelect1.Expand;
            if (_Enable)
            {
                // Enable was updated just above, so while expanded this check only asks whether a
                // product is stored.
                if (GetProductGuid() == Guid.Empty)
                {
                    UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("کلیه کالا ها");
                }
                else
                {
                    UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("فقط کالای '") + TXTName.Text + "'";
                }
            }
            else
            {
                UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
            }
        }
    }
    public Guid GetProductGuid()
    {
        // While the panel is collapsed this returns Empty even if a product is stored, so callers
        // see no product filter.
        if (!Enable)
        {
            return Guid.Empty;
        }

        return _PRDGuid;
    }

    public async Task SetProductGuid(Guid value)
    {
        if (value == Guid.Empty)
        {
            TXTCode.Text = "";
            TXTName.Text = "";
        }
        else
        {
            // If the lookup returns null, both text boxes are given null text.
            var _PRD = await ProductCompactBusiness.GetAsync(ContextGuid, value);
            {
                TXTName.Text = _PRD?.Name;
                TXTCode.Text = _PRD?.Code.ToString();
            }
        }
        // The Guid is stored after the text boxes are filled, and the header is refreshed last so
        // it can use the new name from TXTName.
        _PRDGuid = value;
        Enable = Enable;
    }
    public void UcHesabSelect1_OnExpand()
    {
        Enable = Enable;
    }

    public void UcHesabSelect1_Resized(object sender, EventArgs e)
    {
        // Keeps this control the same size as the panel as it expands and collapses.
        this.Size = UcHesabSelect1.Size;
    }

    private void CMDSearch_SelectedIndexChanged(object sender, EventArgs e)
    {
        Enable = Enable;
    }

    public void TXTDescription_TextChanged(object sender, EventArgs e)
    {
        Enable = Enable;
    }

    public void UCDescription_Load(object sender, EventArgs e)
    {
        this.Size = UcHesabSelect1.Size;
    }

    public async void BTNSelect_Click(object sender, EventArgs e)
    {
        try
        {
            var _Frm = new AccountingUi.Products.Product.FrmProductMain(ContextGuid, EnProductType.Product, Access);
            FormCustom.Utilities.CheckVisibility(this);
            if (_Frm.ShowDialog(this) == DialogResult.OK)
            {
                await SetProductGuid(_Frm.SelectedGuid);
            }
            // Focus moves on after the dialog closes, whether or not a product was picked.
            SendKeys.Send("{Tab}");
        }
        catch (Exception exc)
        {
            Serilog.Log.Error(exc, "");
        }
    }

    public void TXTCode_GotFocus(object sender, EventArgs e)
    {
        TXTCode.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
    }

    public void TXTCode_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            System.Windows.Forms.SendKeys.Send("{Tab}");
        }
    }

    public void TXTCode_LostFocus(object sender, EventArgs e)
    {
        TXTCode.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
    }

    public async void TXTCode_TextChanged(object sender, EventArgs e)
    {
        try
        {
            {
                // If the name and code already match the current product, this text change came from
                // SetProductGuid and needs no lookup.
                var withBlock = await ProductCompactBusiness.GetAsync(ContextGuid, GetProductGuid());
                if (withBlock != null && withBlock.Name == TXTName.Text && withBlock.Code.ToString() == TXTCode.Text)
                {
                    return;
                }
            }
            {
                // Only a found, non-empty product that differs from the current one replaces it; a
                // code with no match leaves the previous product selected.
                var withBlock = await ProductCompactBusiness.GetAsync(ContextGuid, TXTCode.Text);
                if (withBlock is not null && withBlock.Guid != Guid.Empty && withBlock.Guid != GetProductGuid())
                {
                    await SetProductGuid(withBlock.Guid);
                }
            }
        }
        catch (Exception exc)
        {
            Serilog.Log.Error(exc, "");
        }
    }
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
            // Passes the context on to the panel so both use the same value.
            UcHesabSelect1.ContextGuid = ContextGuid;
        }
    }
}
