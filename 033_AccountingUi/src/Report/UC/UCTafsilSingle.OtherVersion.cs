/*
 * A collapsible picker for a single detail account. The select button, or Enter in the code box
 * while no name is shown, opens a selection form. The chosen account is then looked up by guid and
 * its code and name are displayed. GetHesabGuid returns the stored guid only while the panel is
 * expanded and Guid.Empty otherwise. Enable's setter copies the panel's Expand state rather than
 * the assigned value.
 */
using AccountingDal.Settings;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class UCTafsilSingle : UserControl, IHasContext
    {
        /// <summary>
        /// Guid.Empty when no account is chosen or the selection was cleared.
        /// </summary>
        private Guid _HesabGuid;
        private bool _Enable;

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; set; }

        public UCTafsilSingle()
        {
            InitializeComponent();
            // Moves the inputs into the collapsible body so they hide with the panel.
            UcTafsilCode1.MainPanel.Controls.Add(PanelUser);
            PanelUser.Top = 0;
        }

        public bool Enable
        {
            get
            {
                return _Enable;
            }

            set => _Enable = UcTafsilCode1.Expand;
        }

        public Guid GetHesabGuid()
        {
            if (!Enable)
                return Guid.Empty;

            return _HesabGuid;
        }

        public async Task SetHesabGuidAsync(Guid value)
        {
            try
            {
                // Guid.Empty clears both boxes without a lookup; any other value is looked up in
                // the accounting system under this control's context.
                if (value != Guid.Empty)
                {
                    var hesab = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Hesabdari, value);
                    TXTName.Text = hesab.Name;
                    // A missing code becomes 0, shown as "0".
                    TXTCode.Text = (hesab?.Code ?? 0).ToString();
                }
                else
                {
                    TXTCode.Text = "";
                    TXTName.Text = "";
                }

                // Stored only after the lookup returns. If the lookup throws, the catch logs the
                // error and the previous guid and text stay as they were.
                _HesabGuid = value;
                Enable = Enable;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        public async void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new Hesab.Forms.Tafsil.FRMTafsil_Main(this.ContextGuid, Access, "", null, EnMoeinTafsilRelationLevel.Th);
                FormCustom.Utilities.CheckVisibility(this);
                // Only an OK result applies the form's SelectedGuid; cancelling leaves the current
                // account unchanged.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await SetHesabGuidAsync(frm.SelectedGuid);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void UcTafsilCode1_OnExpand()
        {
            Enable = Enable;
        }

        public void TXTCode_GotFocus(object sender, EventArgs e)
        {
            TXTCode.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            // An empty name means no account has been chosen yet, so Enter opens the picker
            // instead of doing nothing.
            if (TXTName.Text == "")
                BTNSelect.PerformClick();
        }

        public void TXTCode_LostFocus(object sender, EventArgs e)
        {
            TXTCode.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void UcTafsilCode1_Resize(object sender, EventArgs e)
        {
            Size = UcTafsilCode1.Size;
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
                // Only the panel receives the context; the code and name boxes are plain text
                // boxes.
                UcTafsilCode1.ContextGuid = ContextGuid;
            }
        }
    }
}
