/*
 * Lets the user pick one invoice type from a group of radio buttons and reports it as a Document
 * value. The Document getter reads the buttons and SetDocument writes them. SetAccess enables each
 * button from Access, so Access must be assigned before SetAccess has any effect. User selections
 * reach OnDocumentSelected through one shared handler.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using System.Threading.Tasks;

namespace AccountingUi.Report.UC
{
    public partial class UcOrderType : UserControl, IHasContext
    {

        public string ContextGuid { get; set; }
        public IMenuAccess Access { get; set; }
        /// <summary>
        /// Buttons are tested in a fixed order and the first checked one wins; with none checked,
        /// or if reading throws, the result is Document.None.
        /// </summary>
        public Document Document
        {
            get
            {
                try
                {
                    if (rbtnAmaniKhoroj.Checked) return Document.AmaniKhoroj;
                    if (rbtnAmaniVorod.Checked) return Document.AmaniVorod;
                    if (rbtnBackBuy.Checked) return Document.BuyBack;
                    if (rbtnBackSell.Checked) return Document.SellBack;
                    if (rbtnBuy.Checked) return Document.Buy;
                    if (rbtnPishFactor.Checked) return Document.PishDaryaftHavaleh;
                    if (rbtnSell.Checked) return Document.Sell;
                    if (rbtnZayeat.Checked) return Document.Zayeat;
                    if (rbtnPreBuy.Checked) return Document.PreBuy;

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                return Document.None;
            }
        }
        public void SetAccess()
        {
            try
            {
                // Without an access object every button keeps its current Enabled state.
                if (Access == null) return;

                rbtnPishFactor.Enabled = Access.RPTPishFactor;
                rbtnSell.Enabled = Access.ReportSell;
                rbtnZayeat.Enabled = Access.RPTZayeat;
                rbtnBuy.Enabled = Access.ReportBuy;
                rbtnBackSell.Enabled = Access.ReportSellBack;
                rbtnBackBuy.Enabled = Access.ReportBuyBack;
                rbtnAmaniVorod.Enabled = Access.Amani_VaredeReport;
                rbtnAmaniKhoroj.Enabled = Access.Amani_SadereReport;
                rbtnPreBuy.Enabled = Access.PreBuyReport;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Checking one button clears the others in the same panel; a value with no button, such as
        /// Document.None, changes nothing.
        /// </summary>
        public void SetDocument(Document type)
        {
            try
            {

                if (type == Document.AmaniKhoroj) rbtnAmaniKhoroj.Checked = true;
                if (type == Document.AmaniVorod) rbtnAmaniVorod.Checked = true;
                if (type == Document.BuyBack) rbtnBackBuy.Checked = true;
                if (type == Document.SellBack) rbtnBackSell.Checked = true;
                if (type == Document.Buy) rbtnBuy.Checked = true;
                if (type == Document.PishDaryaftHavaleh) rbtnPishFactor.Checked = true;
                if (type == Document.Sell) rbtnSell.Checked = true;
                if (type == Document.Zayeat) rbtnZayeat.Checked = true;
                if (type == Document.PreBuy) rbtnPreBuy.Checked = true;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public event Func<Document, Task> OnDocumentSelected;
        public UcOrderType()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Wired to rbtnSell's CheckedChanged and to each other button's Click, so it fires on user
        /// clicks and whenever rbtnSell gains or loses its check, including through SetDocument.
        /// </summary>
        private void rbtnSell_CheckedChanged(object sender, EventArgs e)
        {
            // The returned Task is not awaited here.
            OnDocumentSelected?.Invoke(this.Document);
        }
    }
}
