/*
 * Lets a report pick one active accounting product group from a drop-down and shows how many
 * products that group holds, all inside a collapsible header panel. The panel's expanded state
 * decides whether the filter is in force. Setting ContextGuid loads the groups into the binding
 * source behind CMBGroup. Each selection change then fetches the chosen group's products to show a
 * count and refreshes the header text. GroupGuid and PRDGroupName hand the selection to callers
 * only while the panel is expanded and the control is visible; otherwise they return Guid.Empty
 * and an empty string.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using EntityCache.Business;
using EntityCache.Filters;
using EntityCache.Models.Accounting.Prd;
using PacketParser.Entities.Interfaces;
using Utilities = PacketParser.Utilities;
using FormCustom;
using PacketParser.Filters;
using Serilog;
using Message = PacketParser.Entities.Message;

namespace AccountingUi.Report.UC
{
    public partial class UCPRDGroup : System.Windows.Forms.UserControl, IHasContext
    {
        /// <summary>
        /// Guid.Empty means no group filter; otherwise the value is the selected group's Guid,
        /// taken from CMBGroup's ValueMember.
        /// </summary>
        public Guid GroupGuid
        {
            get
            {
                if (Enable==true && this.Visible == true)
                    return (Guid)this.CMBGroup.SelectedValue;
                else
                    return Guid.Empty;
            }
        }
        public string PRDGroupName
        {
            get
            {
                if (Enable == true && this.Visible == true)
                    return this.CMBGroup.Text;
                else
                    return "";
            }
        }

        bool _Enable;
        public bool Enable
        {
            get
            {
                return this._Enable;
            }
            set
            { 
                // The assigned value is ignored and the state is always re-read from the panel's
                // Expand, so the statement Enable = Enable elsewhere refreshes the header's second
                // line from the current expand state and the selected group name.
                _Enable = this.UcHesabSelect1.Expand;
                if (_Enable == true)
                    this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("کالاهای گروه '") + this.CMBGroup.Text + "'";
                else
                    this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
            }
        }

        private string _contextGuid;

        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                // A null or empty value keeps the previous context and skips loading.
                if (string.IsNullOrEmpty(value))
                    return;

                _contextGuid = value;
                UcHesabSelect1.ContextGuid = ContextGuid;
                // This call is not awaited, so the setter returns before the groups arrive, and
                // any failure is only logged inside LoadDataAsync.
                LoadDataAsync();
            }
        }

        private async Task LoadDataAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                ProductGroupFilter filter = new ProductGroupFilter()
                {
                    System = EnSystem.Accounting, FillFullGroupName = true, LoadJustParents = false,LoadParentWithGuidEmpty = true, Status = true
                };

                ProductGroupModel model = await PrdGroupBusiness.GetAllAsync(ContextGuid,filter,token);

                // A missing result or list sets the drop-down's source to null rather than leaving
                // the old groups in place.
                ProductsgroupBindingSource.DataSource = model?.List == null ? null : model.List.ToSortableBindingList(token);;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public UCPRDGroup()
        {
            InitializeComponent();
            // Moves the description panel into the header panel's body and puts it at the top, so
            // it sits under the title.
            this.UcHesabSelect1.MainPanel.Controls.Add(this.PanelDescriptionMai);
            this.PanelDescriptionMai.Top = 0;
        }
        public void UCPRDGroup1_OnExpand()
        {
            Enable = Enable;
        }
        public void UCPRDGroup1_OnCollapse()
        {
            Enable = Enable;

        }
        public void UCPRDGroup1_Resized(object sender, EventArgs e)
        {
            // Keeps this control the same size as the header panel when that panel expands or
            // collapses.
            this.Size = this.UcHesabSelect1.Size;
        }
       
        public async void CMBGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A null selection clears the count, while a Guid.Empty selection leaves the
                // previous count text as it was.
                if (this.CMBGroup.SelectedValue == null)
                {
                    LBLCount.Text = "";
                }
                else if ((Guid)this.CMBGroup.SelectedValue != Guid.Empty)
                {
                    ProductCompactFilter filter = new ProductCompactFilter()
                    {
                        GroupGuids =
                            new System.Collections.Generic.List<Guid>() {(Guid) this.CMBGroup.SelectedValue}
                    };

                    var prd = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter);

                    // A null result shows a count of 0.
                    LBLCount.Text = Utilities.GetTranslate("تعداد کالاها در گروه ") + (prd == null ? 0 : prd.Count()).ToString();
                }

                // This runs on every branch, so the header always names the newly selected group.
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
