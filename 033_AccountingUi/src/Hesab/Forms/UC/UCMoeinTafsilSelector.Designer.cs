using AccountingDal.Access.Interfaces;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.UC;

public partial class UCMoeinTafsilSelector : UserControl,IMoeinTafsilUserControl
{
    private string? _contextGuid;
    private MoeinTafsilSelector? _selector;
    [Category("Action")]
    [Description("After Close Of Control")]
    [Browsable(true)]
    public event EventHandler? OnClosed;
    public event Action<Guid>? TafsilSelected;
    public event Action<Guid>? MoeinSelected;

    public string MoeinTitle
    {
        get => lblMoeinTitle.Text;
        set => lblMoeinTitle.Text= value.GetTranslate();
    }

    public string TafsilTitle
    {
        get => lblTafsilTitle.Text;
        set => lblTafsilTitle.Text = value.GetTranslate();
    }

    public Document Type
    {
        get => _selector!.Type;
        set
        {
            if (_selector != null && value!=0)
                _selector.Type = value;
        }
    }

    public string TafsilMotefaregheName => LblTafsil.Text;
    public Control LblMoein => lblMoein;

    public Control LblTafsil => LBLCustomer;

    public PictureBox PicMoein => picRemoveMoein;

    public PictureBox PicTafsil => picRemoveTafsil;

    public UserControl Uc => this;
    public bool CustomerMotefareghe { get; set; }
    public Font TitleFont
    {
        get=> lblMoein.Font;
        set
        {
            lblMoein.Font = value;
            lblTafsilTitle.Font = value;
            lblMoeinTitle.Font = value;
            LBLCustomer.Font = value;
        }
    }
    public Color TitleForeColor
    {
        get => lblMoeinTitle.ForeColor;
        set => lblMoeinTitle.ForeColor = lblTafsilTitle.ForeColor = value;
    }

    public void SetContextGuid(string contextGuid, IMenuAccess menu)
    {
        _contextGuid = contextGuid;
        _selector = new MoeinTafsilSelector(contextGuid, this, menu);
    }
    protected override void OnKeyDown(KeyEventArgs e)
    {
        try
        {
            _selector?.OnKeyDown(this.FindForm(), e);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void FormOnKeyDown(KeyEventArgs e)
    {
        OnKeyDown(e);
    }

    public Guid GetMoeinGuid()
    {
        return _selector!.MoeinGuid;
    }

    public void SetMoeinGuid(Guid value)
    {
        _selector!.SetMoeinGuid(value);
    }
    public Guid GetTafsilGuid()
    {
        return _selector!.TafsilGuid;
    }

    public void SetTafsilGuid(Guid value)
    {
        _selector!.SetTafsilGuid(value);
    }

    public UCMoeinTafsilSelector()
    {
        InitializeComponent();
        
    }

    public void FireOnClosed()
    {
        OnClosed?.Invoke(this, EventArgs.Empty);
    }

    public void FireOnTafsilSelect()
    {
        TafsilSelected?.Invoke(GetTafsilGuid());
    }

    public void FireOnMoeinSelect()
    {
        MoeinSelected?.Invoke(GetMoeinGuid());
    }

    internal Task SelectTafsilAsync()
    {
        return _selector!.SelectTafsilAsync();
    }

    protected override void Dispose(bool disposing)
    {
        components?.Dispose();
        base.Dispose(disposing);
    }



}
