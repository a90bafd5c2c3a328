/*
 * Holds a profit-share percentage in a text box inside a collapsible header panel and reports it
 * as a number only while that panel is expanded. The constructor moves the text-box panel into the
 * header panel's body. ContextGuid passes the context on to that panel, and UCPrice_Load fills the
 * box from the current cashier's settings. Both expand and collapse call the same handler, which
 * refreshes Enable from the panel's state.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities.Interfaces;
using Utilities = PacketParser.Utilities;
using Serilog;
using Message = PacketParser.Entities.Message;

namespace AccountingUi.Report.UC
{
    public partial class UCPercent : UserControl, IHasContext
    {
        public const decimal MinPrice = 0;
        public const decimal MaxPrice = 9999999999999;
        bool _Enable;
        /// <summary>
        /// This field is overwritten on every read of Percent, so a value stored through the setter
        /// is replaced by the text-box value.
        /// </summary>
        double _Percent;
        string _contextGuid;

        public UCPercent()
        {
            try
            {
                InitializeComponent();
                this.UcHesabSelect1.MainPanel.Controls.Add(this.PanelPrice);
                this.PanelPrice.Top = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            this.Size = UcHesabSelect1.Size;
        }

        public async void UCPrice_Load(object sender, EventArgs e)
        {
            this.Size = UcHesabSelect1.Size;
            // Dots become slashes, so a setting printed as 2.5 shows as 2/5 in the box.
            TXTPercent.Text = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Settings.OtherSettings.Bahre.ToString().Replace(".", "/");
        }
        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                // The assigned value is ignored and the panel's Expand is read instead; only the
                // disabled case changes the header's second line.
                _Enable = UcHesabSelect1.Expand;
                if (_Enable == false)
                {
                    this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
                }
            }
        }
        public double Percent
        {
            get
            {
                // For example, empty text gives 0, and any text gives 0 while the panel is
                // collapsed, because the Enable check runs last.
                if (TXTPercent.Text == "")
                {
                    _Percent = 0;
                }
                else
                {
                    _Percent = Utilities.ParseToDouble(TXTPercent.Text);
                }
                if (Enable == false)
                {
                    _Percent = 0;
                }
                return _Percent;
            }
            set
            {
                _Percent = value;
            }
        }
        /// <summary>
        /// This handler is wired to both the expand and the collapse events of the header panel.
        /// </summary>
        public void UcHesabSelect1_OnCollapse()
        {
            Enable = Enable;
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
        public void TXTPercent_GotFocus(object sender, EventArgs e)
        {
            // Highlights the box while it has focus; LostFocus restores the normal colour from the
            // same settings.
            TXTPercent.BackColor = APPSettings.TXTBackColorFocused;
        }
        public void TXTPercent_LostFocus(object sender, EventArgs e)
        {
            TXTPercent.BackColor = APPSettings.TXTColorLosetFocuse;
        }

        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                // Unlike the product-group control, setting a context here loads nothing; a null
                // or empty value keeps the old one.
                if (string.IsNullOrEmpty(value))
                    return;

                _contextGuid = value;
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }
    }
}
