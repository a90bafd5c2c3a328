/*
 * Shows one permission set for two kinds of stock card as two columns of check boxes: amounts in
 * rials on the right, quantities on the left. GetData reads the leaf boxes into a clsKardexAccess,
 * and SetData writes one back. Each column has group boxes (entry, exit and a whole-card box)
 * whose CheckedChanged handlers push their state down to the boxes under them. SetData also works
 * upward, ticking a group box when every box under it is ticked. The group boxes themselves are
 * not part of the data.
 */
using PacketParser.Access;
using PacketParser.Entities;
using System;
using System.Windows.Forms;
using Serilog;


namespace AccountingUi.User
{
    public partial class UcKardexAccess : UserControl
    {
        public UcKardexAccess()
        {
            // Builds the boxes and attaches CheckedChanged handlers to the group boxes only.
            // Ticking a leaf box therefore never changes its group box.
            InitializeComponent();
        }

        /// <summary>
        /// Caption of the surrounding group box. GetData also passes it to clsKardexAccess as the
        /// record's second constructor argument, so changing the caption changes the saved value.
        /// </summary>
        public string GroupText
        {
            get { return GrpPanel.Text; }
            set { GrpPanel.Text = value; }
        }
        /// <summary>
        /// Guid and Type are set by the host and passed through to GetData untouched; the control
        /// never reads or validates them.
        /// </summary>
        public Guid Guid { get; set; }
        public EnKardexAccessType Type { get; set; }

        /// <summary>
        /// Maps 30 leaf boxes (18 rial, 12 quantity) one-to-one onto properties. The rial entry,
        /// rial exit, quantity entry, quantity exit and the two whole-card boxes are derived UI
        /// state and are not stored. Any new box needs a matching line here and in SetData.
        /// </summary>
        public clsKardexAccess GetData()
        {
            try
            {
                return new clsKardexAccess(this.Guid, this.GroupText, this.Type)
                {

                    Rialy_Buy_Vorod = ChbRialy_Buy_Vorod.Checked,
                    Rialy_BackSell_Vorod = ChbRialy_BackSell_Vorod.Checked,
                    Rialy_Anbargardani_Ezafat_Vorod = ChbRialy_Anbargardani_ezafat_Vorod.Checked,
                    Rialy_Tolid_Mahsol_Vorod = ChbRialy_Tolid_Mahsol_Vorod.Checked,
                    Rialy_Enteghal_Vorod = ChbRialy_Enteghal_Vorod.Checked,

                    Rialy_Anbargardani_Kasr_khoroj = ChbRialy_Anbargardani_cosurat_khoroj.Checked,
                    Rialy_Sell_Khoroj = ChbRialy_Sell_khoroj.Checked,
                    Rialy_BackBuy_Khoroj = ChbRialy_BackBuy_khoroj.Checked,
                    Rialy_Zayeat_Khoroj = ChbRialy_Zayeat_khoroj.Checked,
                    Rialy_Tolid_Mavad_Khoroj = ChbRialy_Tolid_Mavad_khoroj.Checked,
                    Rialy_Enteghal_Khoroj = ChbRialy_Enteghal_khoroj.Checked,

                    Rialy_Sood = ChbRialy_Sood.Checked,
                    Rialy_TotalSood = ChbRialy_TotalSood.Checked,
                    Rialy_baha_Vahed = ChbRialy_baha_Vahed.Checked,
                    Rialy_Baha_Finished = ChbRialy_Baha_Finished.Checked,
                    Rialy_Fi_Kardex = ChbRialy_Fi_Cardex.Checked,
                    Rialy_Bazaryab = ChbRialy_Bazaryab.Checked,
                    Rialy_Takhfif = ChbRialy_Takhfif.Checked,

                    Qt_Buy_Vorod = ChbQt_Buy_Vorod.Checked,
                    Qt_BackSell_Vorod = ChbQt_BackSell_Vorod.Checked,
                    Qt_Anbargardani_Ezafat_Vorod = ChbQt_Anbargardani_ezafat_Vorod.Checked,
                    Qt_Tolid_Mahsol_Vorod = ChbQt_Tolid_Mahsol_Vorod.Checked,
                    Qt_Enteghal_Vorod = ChbQt_Enteghal_Vorod.Checked,

                    Qt_Anbargardani_Kasr_Khoroj = ChbQt_Anbargardani_cosurat_khoroj.Checked,
                    Qt_Sell_Khoroj = ChbQt_Sell_Khoroj.Checked,
                    Qt_BackBuy_Khoroj = ChbQt_BackBuy_khoroj.Checked,
                    Qt_Zayeat_Khoroj = ChbQt_Zayeat_khoroj.Checked,
                    Qt_Tolid_Mavad_Khoroj = ChbQt_Tolid_Mavad_khoroj.Checked,
                    Qt_Enteghal_Khoroj = ChbQt_Enteghal_Khoroj.Checked,
                    Qt_Mande = ChbQt_Mande.Checked
                };
            }
            catch (Exception ex)
            {
                // Unlike SetData and the handlers, this logs the failure and rethrows it, so the
                // caller never gets a partial record.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Call this after the control is built. Each Checked assignment below raises
        /// CheckedChanged only when the value really changes. Leaf boxes have no handlers, so this
        /// block has no side effects until the group checks further down.
        /// </summary>
        public void SetData(clsKardexAccess value)
        {
            try
            {
                // A null record leaves every box, including the group boxes, exactly as it was.
                if (value == null) return;
                ChbRialy_Buy_Vorod.Checked = value.Rialy_Buy_Vorod;
                ChbRialy_BackSell_Vorod.Checked = value.Rialy_BackSell_Vorod;
                ChbRialy_Anbargardani_ezafat_Vorod.Checked = value.Rialy_Anbargardani_Ezafat_Vorod;
                ChbRialy_Tolid_Mahsol_Vorod.Checked = value.Rialy_Tolid_Mahsol_Vorod;
                ChbRialy_Enteghal_Vorod.Checked = value.Rialy_Enteghal_Vorod;

                ChbRialy_Anbargardani_cosurat_khoroj.Checked = value.Rialy_Anbargardani_Kasr_khoroj;
                ChbRialy_Sell_khoroj.Checked = value.Rialy_Sell_Khoroj;
                ChbRialy_BackBuy_khoroj.Checked = value.Rialy_BackBuy_Khoroj;
                ChbRialy_Zayeat_khoroj.Checked = value.Rialy_Zayeat_Khoroj;
                ChbRialy_Tolid_Mavad_khoroj.Checked = value.Rialy_Tolid_Mavad_Khoroj;
                ChbRialy_Enteghal_khoroj.Checked = value.Rialy_Enteghal_Khoroj;

                ChbRialy_Sood.Checked = value.Rialy_Sood;
                ChbRialy_TotalSood.Checked = value.Rialy_TotalSood;
                ChbRialy_baha_Vahed.Checked = value.Rialy_baha_Vahed;
                ChbRialy_Baha_Finished.Checked = value.Rialy_Baha_Finished;
                ChbRialy_Fi_Cardex.Checked = value.Rialy_Fi_Kardex;
                ChbRialy_Bazaryab.Checked = value.Rialy_Bazaryab;
                ChbRialy_Takhfif.Checked = value.Rialy_Takhfif;

                ChbQt_Buy_Vorod.Checked = value.Qt_Buy_Vorod;
                ChbQt_BackSell_Vorod.Checked = value.Qt_BackSell_Vorod;
                ChbQt_Anbargardani_ezafat_Vorod.Checked = value.Qt_Anbargardani_Ezafat_Vorod;
                ChbQt_Tolid_Mahsol_Vorod.Checked = value.Qt_Tolid_Mahsol_Vorod;
                ChbQt_Enteghal_Vorod.Checked = value.Qt_Enteghal_Vorod;

                ChbQt_Anbargardani_cosurat_khoroj.Checked = value.Qt_Anbargardani_Kasr_Khoroj;
                ChbQt_Sell_Khoroj.Checked = value.Qt_Sell_Khoroj;
                ChbQt_BackBuy_khoroj.Checked = value.Qt_BackBuy_Khoroj;
                ChbQt_Zayeat_khoroj.Checked = value.Qt_Zayeat_Khoroj;
                ChbQt_Tolid_Mavad_khoroj.Checked = value.Qt_Tolid_Mavad_Khoroj;
                ChbQt_Enteghal_Khoroj.Checked = value.Qt_Enteghal_Khoroj;
                ChbQt_Mande.Checked = value.Qt_Mande;

                // Entry and exit group boxes are ticked only when all of their five or six leaves
                // are set. These checks only ever set true and never clear a group box. Ticking
                // one raises its handler, which sets the same leaves to true again, so no change
                // follows.
                if (this.ChbRialy_Buy_Vorod.Checked && this.ChbRialy_Anbargardani_ezafat_Vorod.Checked && this.ChbRialy_BackSell_Vorod.Checked && this.ChbRialy_Tolid_Mahsol_Vorod.Checked && this.ChbRialy_Enteghal_Vorod.Checked)
                    this.ChbRialy_Vorod.Checked = true;

                if (this.ChbRialy_Anbargardani_cosurat_khoroj.Checked && this.ChbRialy_Sell_khoroj.Checked && this.ChbRialy_BackBuy_khoroj.Checked && this.ChbRialy_Zayeat_khoroj.Checked && this.ChbRialy_Tolid_Mavad_khoroj.Checked && this.ChbRialy_Enteghal_khoroj.Checked)
                    this.ChbRialy_Khoroj.Checked = true;

                // The whole-card rial box needs both group boxes plus all seven remaining rial
                // flags. For example, if every flag is true except Rialy_Takhfif, entry and exit
                // get ticked but this box stays clear.
                if (this.ChbRialy_Vorod.Checked && this.ChbRialy_Khoroj.Checked && ChbRialy_Sood.Checked && ChbRialy_TotalSood.Checked && ChbRialy_baha_Vahed.Checked && ChbRialy_Baha_Finished.Checked && ChbRialy_Fi_Cardex.Checked && ChbRialy_Bazaryab.Checked && ChbRialy_Takhfif.Checked)
                    this.ChbRialy_Cardex.Checked = true;

                if (this.ChbQt_Buy_Vorod.Checked && this.ChbQt_BackSell_Vorod.Checked && this.ChbQt_Anbargardani_ezafat_Vorod.Checked && this.ChbQt_Tolid_Mahsol_Vorod.Checked && this.ChbQt_Enteghal_Vorod.Checked)
                    this.ChbQt_Vorod.Checked = true;

                if (this.ChbQt_Anbargardani_cosurat_khoroj.Checked && this.ChbQt_Sell_Khoroj.Checked && this.ChbQt_BackBuy_khoroj.Checked && this.ChbQt_Zayeat_khoroj.Checked && this.ChbQt_Tolid_Mavad_khoroj.Checked && this.ChbQt_Enteghal_Khoroj.Checked)
                    this.ChbQt_Khoroj.Checked = true;

                // The quantity card box needs only entry, exit and Mande, because the quantity
                // column has no other leaves.
                if (this.ChbQt_Vorod.Checked && this.ChbQt_Khoroj.Checked && this.ChbQt_Mande.Checked)
                    this.ChbQt_Cardex.Checked = true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. The boxes set before the failure keep their new
                // values.
                Log.Error(ex, "");
            }
        }

        #region func

        /// <summary>
        /// Sets the six rial exit leaves to the group box's new state, both when it is ticked and
        /// when it is cleared.
        /// </summary>
        private void ChbRialy_Khoroj_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
               var tmp = ChbRialy_Khoroj.Checked;
                // Chained assignment sets the right-hand box first, then the left one, from the
                // same captured value.
                this.ChbRialy_Anbargardani_cosurat_khoroj.Checked = this.ChbRialy_Sell_khoroj.Checked = tmp;
                this.ChbRialy_BackBuy_khoroj.Checked = this.ChbRialy_Zayeat_khoroj.Checked = tmp;
                this.ChbRialy_Tolid_Mavad_khoroj.Checked = this.ChbRialy_Enteghal_khoroj.Checked = tmp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The whole-card rial box drives entry, exit and the seven other rial boxes. Changing
        /// entry and exit fires their own handlers, so one click here reaches all 18 rial leaves.
        /// </summary>
        private void ChbRialy_Cardex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var tmp = ChbRialy_Cardex.Checked;
                // The order matters only through cascading. Changing entry and exit here runs
                // their handlers before the next line executes.
                this.ChbRialy_Vorod.Checked = this.ChbRialy_Khoroj.Checked = tmp;
                this.ChbRialy_Sood.Checked = ChbRialy_TotalSood.Checked = tmp;
                this.ChbRialy_baha_Vahed.Checked = this.ChbRialy_Baha_Finished.Checked = tmp;
                this.ChbRialy_Fi_Cardex.Checked = this.ChbRialy_Bazaryab.Checked = tmp;
                this.ChbRialy_Takhfif.Checked =  tmp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets the five rial entry leaves to this box's state. It is reached directly by a click
        /// or indirectly through the whole-card handler.
        /// </summary>
        private void ChbRialy_Vorod_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var tmp = ChbRialy_Vorod.Checked;
                this.ChbRialy_Buy_Vorod.Checked = this.ChbRialy_Anbargardani_ezafat_Vorod.Checked = tmp;
                this.ChbRialy_BackSell_Vorod.Checked = this.ChbRialy_Tolid_Mahsol_Vorod.Checked = tmp;
                this.ChbRialy_Enteghal_Vorod.Checked = tmp;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Quantity counterpart of the whole-card handler. It drives entry, exit and Mande, and
        /// entry and exit cascade to their eleven leaves.
        /// </summary>
        private void ChbQt_Cardex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var tmp = ChbQt_Cardex.Checked;
                // Assigned right to left: Mande, then exit, which fires its handler, then entry,
                // which fires its handler.
                this.ChbQt_Vorod.Checked = this.ChbQt_Khoroj.Checked =this.ChbQt_Mande.Checked = tmp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets the five quantity entry leaves to this box's state.
        /// </summary>
        private void ChbQt_Vorod_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var tmp = ChbQt_Vorod.Checked;
                this.ChbQt_Buy_Vorod.Checked = this.ChbQt_BackSell_Vorod.Checked = tmp;
                this.ChbQt_Anbargardani_ezafat_Vorod.Checked = this.ChbQt_Tolid_Mahsol_Vorod.Checked = tmp;
                this.ChbQt_Enteghal_Vorod.Checked =  tmp;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets the six quantity exit leaves to this box's state.
        /// </summary>
        private void ChbQt_Khoroj_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var tmp = ChbQt_Khoroj.Checked;
                this.ChbQt_Anbargardani_cosurat_khoroj.Checked = this.ChbQt_Sell_Khoroj.Checked = tmp;
                this.ChbQt_BackBuy_khoroj.Checked = this.ChbQt_Zayeat_khoroj.Checked = tmp;
                this.ChbQt_Tolid_Mavad_khoroj.Checked = this.ChbQt_Enteghal_Khoroj.Checked =  tmp;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
