/*
 * Lets the user pick one report document type from a group of radio buttons and exposes it as a
 * Document value. The Document getter maps the checked button to its value, and SetDocument checks
 * the button for a given value. SetAccess enables each button from the order menu permissions in
 * Access. Selecting a button raises OnDocumentSelected with the current Document, and the task it
 * returns is not awaited.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Report.UC
{
    public partial class UcOrderType : UserControl, IHasContext
    {
        /// <summary>
        /// With several handlers, Invoke returns only the last handler's Task, and the raiser
        /// discards it.
        /// </summary>
        public event Func<Document, Task> OnDocumentSelected;
        
        public string ContextGuid { get; set; }

        public IMenuAccess Access { get; set; }

        public Document Document
        {
            get
            {
                try
                {
                    // The checks run in this fixed order and the first checked button wins; if no
                    // button is checked, or reading one throws, Unknown is returned.
                    if (rbtnAmaniKhoroj.Checked) return Document.AmaniKhoroj;
                    if (rbtnAmaniVorod.Checked) return Document.AmaniVorod;
                    if (rbtnBackBuy.Checked) return Document.BackBuy;
                    if (rbtnBackSell.Checked) return Document.BackSell;
                    if (rbtnBuy.Checked) return Document.Buy;
                    if (rbtnPishFactor.Checked) return Document.PishFactor;
                    if (rbtnSell.Checked) return Document.Sell;
                    if (rbtnZayeat.Checked) return Document.Zayeat;
                    if (rbtnPreBuy.Checked) return Document.PreBuy;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return Document.Unknown;
            }
        }

        public void SetAccess()
        {
            try
            {
                // With no Access set, every button keeps its current Enabled state.
                if (Access == null) return;

                // Access must also implement IOrderMenuAccess; otherwise this first cast throws,
                // no button is changed and the error is logged.
                rbtnPishFactor.Enabled = ((IOrderMenuAccess)Access).RPTPishFactor;
                rbtnSell.Enabled = ((IOrderMenuAccess)Access).ReportSell;
                rbtnZayeat.Enabled = ((IOrderMenuAccess)Access).RPTZayeat;
                rbtnBuy.Enabled = ((IOrderMenuAccess)Access).ReportBuy;
                rbtnBackSell.Enabled = ((IOrderMenuAccess)Access).ReportSellBack;
                rbtnBackBuy.Enabled = ((IOrderMenuAccess)Access).ReportBuyBack;
                rbtnAmaniVorod.Enabled = ((IOrderMenuAccess)Access).Amani_VaredeReport;
                rbtnAmaniKhoroj.Enabled = ((IOrderMenuAccess)Access).Amani_SadereReport;
                rbtnPreBuy.Enabled = ((IOrderMenuAccess)Access).PreBuyReport;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        public void SetDocument(Document type)
        {
            try
            {
                
                // At most one branch matches, and checking a button unchecks the others in the
                // same panel; a value with no button, such as Unknown, leaves the selection as it
                // was.
                if (type == Document.AmaniKhoroj) rbtnAmaniKhoroj.Checked = true;
                if (type == Document.AmaniVorod) rbtnAmaniVorod.Checked = true;
                if (type == Document.BackBuy) rbtnBackBuy.Checked = true;
                if (type == Document.BackSell) rbtnBackSell.Checked = true;
                if (type == Document.Buy) rbtnBuy.Checked = true;
                if (type == Document.PishFactor) rbtnPishFactor.Checked = true;
                if (type == Document.Sell) rbtnSell.Checked = true;
                if (type == Document.Zayeat) rbtnZayeat.Checked = true;
                if ( type == Document.PreBuy) rbtnPreBuy.Checked = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public UcOrderType()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Every button shares this handler. rbtnSell calls it on CheckedChanged, so it runs both
        /// when Sell is checked and when it is unchecked, including from SetDocument; the other
        /// buttons call it only on Click.
        /// </summary>
        void rbtnSell_CheckedChanged(object sender, EventArgs e)
        {
            _ = OnDocumentSelected?.Invoke(Document);
        }
    }
}
