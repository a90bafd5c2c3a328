/*
 * Wraps a depot picker in the collapsible UcHesabSelect1 panel for a report filter. Setting
 * ContextGuid or loading the panel fetches depots into the binding source behind CMBDepot. Expand,
 * collapse and selection events re-run the Enable setter to refresh the panel's second header
 * line. DepotGuid and DepotName hand the choice to callers only while the panel is expanded and
 * the control is visible.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Report.UC
{
    public partial class UCDepot : IHasContext
    {
        /// <summary>
        /// Mirrors UcHesabSelect1.Expand as last read by the Enable setter; nothing else writes it.
        /// </summary>
        private bool _Enable;
        private string _contextGuid;

        public UCDepot()
        {
            try
            {
                InitializeComponent();
                // Moves the designer's panel from the control into the collapsible panel's body
                // and pins it to the top, so it hides and shows with the panel.
                UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
                PanelDescriptionMai.Top = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                // The assigned value is ignored: enabled means expanded, so Enable = Enable only
                // refreshes the header from the current state.
                _Enable = UcHesabSelect1.Expand;
                if (_Enable)
                {
                    UcHesabSelect1.HeaderText2 = "گردش کالاها در '" + CMBDepot.Text + "'";
                    return;
                }
                UcHesabSelect1.HeaderText2 = "غیر فعال";
            }
        }

        public void UcHesabSelect1_OnExpand()
        {
            Enable = Enable;
        }

        public void UcHesabSelect1_OnCollapse()
        {
            Enable = Enable;
        }

        public void UcHesabSelect1_Resized(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        public void CMDSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        /// <summary>
        /// Wired to the inner panel's Load event, this is a second path that fills the depot list
        /// beside the ContextGuid setter; whichever load finishes last sets the binding source.
        /// </summary>
        public async void UCDescription_Load(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
            try
            {
                await LoadDataAsync();
            }
            catch (Exception)
            {
                UcHesabSelect1.HeaderText2 = "ارتباط با سرور برقرار نیست";
            }
        }

        private async Task LoadDataAsync(CancellationToken token = default)
        {
            try
            {
                IEnumerable<DepotBusiness> list = await DepotBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, true, "", default);
                // CMBDepot shows each item's name and returns its Guid; a failed fetch is logged
                // and leaves the previous list in place.
                ProductsanbarBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(list, default);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public Guid DepotGuid
        {
            get
            {
                if (Enable && Visible)
                {
                    // A SelectedValue that is not a Guid, such as null with an empty list, gives
                    // Guid.Empty.
                    return CMBDepot.SelectedValue is Guid depotGuid ? depotGuid : Guid.Empty;
                }
                return Guid.Empty;
            }
        }

        public string DepotName
        {
            get
            {
                if (Enable && Visible)
                {
                    return CMBDepot.Text;
                }
                return "";
            }
        }

        public string ContextGuid
        {
            get
            {
                return _contextGuid;
            }
            set
            {
                try
                {
                    // Null or empty input is ignored, keeping the previous context and list.
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }
                    _contextGuid = value;
                    UcHesabSelect1.ContextGuid = ContextGuid;
                    Enable = Enable;
                    // Started without awaiting; LoadDataAsync logs its own failures.
                    _ = LoadDataAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
    }
}
