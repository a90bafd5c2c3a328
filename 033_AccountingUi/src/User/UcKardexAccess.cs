/*
 * Shows kardex access flags as two columns of checkboxes, rial on the right and quantity on the
 * left, and converts them to and from a PacketParser.Access.clsKardexAccess. GetData reads only
 * the leaf checkboxes into a new object, and SetData writes the object's flags back into those
 * same leaves. The parent boxes (Vorod, Khoroj and Cardex in each column) are never stored:
 * SetData derives them from the leaves, and their CheckedChanged handlers push a parent's state
 * down to its children. Checking a rial Cardex box therefore ripples through Vorod and Khoroj down
 * to every rial leaf.
 */
using PacketParser.Entities;
using System.Windows.Forms;

namespace AccountingUi.User
{
    public partial class UcKardexAccess : UserControl
    {
        #region 'Properties'
        /// <summary>
        /// Mirrors the group box caption, and GetData passes it into the clsKardexAccess
        /// constructor, so renaming the group changes the object's text.
        /// </summary>
        public string GroupText
        {
            get => GrpPanel.Text;
            set => GrpPanel.Text = value;
        }
        /// <summary>
        /// Guid and Type are not shown anywhere on the control and are only carried into GetData;
        /// SetData never assigns them, so the caller must set them itself.
        /// </summary>
        public System.Guid Guid { get; set; }
        public EnKardexAccessType Type { get; set; }
        #endregion

        #region 'Get Set Data'
        /// <summary>
        /// Builds a fresh clsKardexAccess on every call, copying each leaf checkbox into the
        /// property of the matching name; the parent boxes are not read, so a parent's state only
        /// counts through its children.
        /// </summary>
        public PacketParser.Access.clsKardexAccess GetData()
        {
            try
            {
                return new PacketParser.Access.clsKardexAccess(Guid, GroupText, Type)
                {
                    //Rial  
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
            catch (System.Exception ex)
            {
                // Logs and then rethrows, so a failure reaches the caller here, unlike SetData and
                // the handlers, which only log.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Loads the leaves first and derives the parents afterwards, so the parents reflect
        /// exactly the flags that were just loaded.
        /// </summary>
        public void SetData(PacketParser.Access.clsKardexAccess value)
        {
            try
            {
                // A null value leaves every checkbox as it already was.
                if (value == null) return;

                // None of the leaf boxes has a CheckedChanged handler wired, so these assignments
                // set only the box itself and cascade nothing.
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

                // Checks the rial Vorod box only when all five rial entry leaves are checked; the
                // handler it fires rewrites those leaves to true, which changes nothing. These
                // derivation steps only ever set a parent to true, never to false.
                if (ChbRialy_Buy_Vorod.Checked && ChbRialy_Anbargardani_ezafat_Vorod.Checked && ChbRialy_BackSell_Vorod.Checked && ChbRialy_Tolid_Mahsol_Vorod.Checked && ChbRialy_Enteghal_Vorod.Checked)
                {
                    ChbRialy_Vorod.Checked = true;
                }
                if (ChbRialy_Anbargardani_cosurat_khoroj.Checked && ChbRialy_Sell_khoroj.Checked && ChbRialy_BackBuy_khoroj.Checked && ChbRialy_Zayeat_khoroj.Checked && ChbRialy_Tolid_Mavad_khoroj.Checked && ChbRialy_Enteghal_khoroj.Checked)
                {
                    ChbRialy_Khoroj.Checked = true;
                }
                // Depends on Vorod and Khoroj having been derived just above, so this test must
                // stay after those two. Example: all six rial exit leaves checked but Takhfif
                // unchecked leaves Cardex unchecked.
                if (ChbRialy_Vorod.Checked && ChbRialy_Khoroj.Checked && ChbRialy_Sood.Checked && ChbRialy_TotalSood.Checked && ChbRialy_baha_Vahed.Checked && ChbRialy_Baha_Finished.Checked && ChbRialy_Fi_Cardex.Checked && ChbRialy_Bazaryab.Checked && ChbRialy_Takhfif.Checked)
                {
                    ChbRialy_Cardex.Checked = true;
                }
                if (ChbQt_Buy_Vorod.Checked && ChbQt_BackSell_Vorod.Checked && ChbQt_Anbargardani_ezafat_Vorod.Checked && ChbQt_Tolid_Mahsol_Vorod.Checked && ChbQt_Enteghal_Vorod.Checked)
                {
                    ChbQt_Vorod.Checked = true;
                }
                if (ChbQt_Anbargardani_cosurat_khoroj.Checked && ChbQt_Sell_Khoroj.Checked && ChbQt_BackBuy_khoroj.Checked && ChbQt_Zayeat_khoroj.Checked && ChbQt_Tolid_Mavad_khoroj.Checked && ChbQt_Enteghal_Khoroj.Checked)
                {
                    ChbQt_Khoroj.Checked = true;
                }
                // Quantity Cardex needs Vorod, Khoroj and Mande; Mande is a leaf loaded directly
                // from value.Qt_Mande.
                if (ChbQt_Vorod.Checked && ChbQt_Khoroj.Checked && ChbQt_Mande.Checked)
                {
                    ChbQt_Cardex.Checked = true;
                }
            }
            catch (System.Exception ex)
            {

                // The exception is swallowed, so the checkboxes may hold a partly applied state if
                // a step fails.
                Serilog.Log.Error(ex, "");
            }

        }
        #endregion
        /// <summary>
        /// InitializeComponent must run first so the checkboxes and group box exist before the
        /// whole control is handed to ControlUtilities.Transelate.
        /// </summary>
        public UcKardexAccess()
        {
            InitializeComponent();
            FormCustom.ControlUtilities.Transelate(this);
        }



        #region 'Events'
        #region 'Rial'
        /// <summary>
        /// Copies the rial Khoroj state to its six exit leaves. WinForms raises CheckedChanged only
        /// when the value actually changes, so leaves that already match are left alone. Unchecking
        /// a single leaf later never unchecks this parent.
        /// </summary>
        private void ChbRialy_Khoroj_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                var state = ChbRialy_Khoroj.Checked;
                ChbRialy_Anbargardani_cosurat_khoroj.Checked = ChbRialy_Sell_khoroj.Checked = state;
                ChbRialy_BackBuy_khoroj.Checked = ChbRialy_Zayeat_khoroj.Checked = state;
                ChbRialy_Tolid_Mavad_khoroj.Checked = ChbRialy_Enteghal_khoroj.Checked = state;
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets Vorod and Khoroj, whose own handlers then set their leaves, plus the seven other
        /// rial leaves directly. Example: checking Cardex with everything unchecked ends with all
        /// 20 rial boxes below it checked.
        /// </summary>
        private void ChbRialy_Cardex_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                var state = ChbRialy_Cardex.Checked;
                ChbRialy_Vorod.Checked = ChbRialy_Khoroj.Checked = state;
                ChbRialy_Sood.Checked = ChbRialy_TotalSood.Checked = state;
                ChbRialy_baha_Vahed.Checked = ChbRialy_Baha_Finished.Checked = state;
                ChbRialy_Fi_Cardex.Checked = ChbRialy_Bazaryab.Checked = state;
                ChbRialy_Takhfif.Checked = state;
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the rial Vorod state to its five entry leaves, the same leaves that SetData tests
        /// before checking Vorod.
        /// </summary>
        private void ChbRialy_Vorod_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                var state = ChbRialy_Vorod.Checked;
                ChbRialy_Buy_Vorod.Checked = ChbRialy_Anbargardani_ezafat_Vorod.Checked = state;
                ChbRialy_BackSell_Vorod.Checked = ChbRialy_Tolid_Mahsol_Vorod.Checked = state;
                ChbRialy_Enteghal_Vorod.Checked = state;
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        #endregion 'Rial'

        #region 'Qt'
        /// <summary>
        /// Vorod and Khoroj cascade further through their own handlers, while Mande has no children
        /// and is set on its own.
        /// </summary>
        private void ChbQt_Cardex_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                var state = ChbQt_Cardex.Checked;
                ChbQt_Vorod.Checked = ChbQt_Khoroj.Checked = ChbQt_Mande.Checked = state;
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the quantity Vorod state to its five entry leaves, matching the set that SetData
        /// tests for this parent.
        /// </summary>
        private void ChbQt_Vorod_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                var state = ChbQt_Vorod.Checked;
                ChbQt_Buy_Vorod.Checked = ChbQt_BackSell_Vorod.Checked = state;
                ChbQt_Anbargardani_ezafat_Vorod.Checked = ChbQt_Tolid_Mahsol_Vorod.Checked = state;
                ChbQt_Enteghal_Vorod.Checked = state;
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the quantity Khoroj state to its six exit leaves, matching the set that SetData
        /// tests for this parent.
        /// </summary>
        private void ChbQt_Khoroj_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                var state = ChbQt_Khoroj.Checked;
                ChbQt_Anbargardani_cosurat_khoroj.Checked = ChbQt_Sell_Khoroj.Checked = state;
                ChbQt_BackBuy_khoroj.Checked = ChbQt_Zayeat_khoroj.Checked = state;
                ChbQt_Tolid_Mavad_khoroj.Checked = ChbQt_Enteghal_Khoroj.Checked = state;
            }
            catch (System.Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        #endregion 'Qt'

        #endregion
    }
}
