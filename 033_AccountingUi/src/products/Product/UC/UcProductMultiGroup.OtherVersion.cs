/*
 * Shows a read-only caption with the names of a product's groups; clicking it drops down a
 * checkbox tree of groups where the user ticks groups for the product. InitAsync must run first:
 * it stores the product and context, waits for the form's window handle, then loads the tree on
 * the UI thread with the product's groups ticked and attaches the tree's handlers. Each tick
 * change goes into the product's group relations, or into a held list when there is no product;
 * the caption is then rebuilt and CheckedChange is raised. The add, edit and more buttons open
 * group forms and then reapply the ticks to the tree.
 */
using EntityCache.Business.Accounting.Selection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using FormCustom;
using FormCustom.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product.UC
{
    public partial class UcProductMultiGroup : UserControl
    {
        #region Props

        /// <summary>
        /// Set only by InitAsync. When null, tick changes are kept in _tempGroupGuidList instead of
        /// the product's group relations.
        /// </summary>
        public ProductBusiness Product { get; private set; }

        public string ContextGuid { get; private set; }

        /// <summary>
        /// The group last selected in the tree. picEditGroup_Click does nothing while this is null.
        /// </summary>
        public PrdGroupBusiness CurrentGroup { get; private set; }

        /// <summary>
        /// Guids ticked while there is no product. It is created on the first non-empty tick event,
        /// and tick events pass this list, not the tree's list, to CheckedChange handlers.
        /// </summary>
        private List<Guid> _tempGroupGuidList;

        #endregion

        #region Ctor
        public UcProductMultiGroup()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so every child control already exists when it is
            // called.
            ControlUtilities.Transelate(this);

        }

        /// <summary>
        /// The caption text is fetched before any UI work, and a placeholder is used when the
        /// product is null or has no group names. Disposal or cancellation ends the method quietly
        /// at each check, and any exception, including a null form from FindForm, is logged rather
        /// than thrown.
        /// </summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, System.Threading.CancellationToken token)
        {
            try
            {
                this.Product = prd;
                this.ContextGuid = contextGuid;

                var name = "";
                if (this.Product != null)
                {
                    name = await this.Product.GetGroupNameAsync();
                }
                
                if (string.IsNullOrEmpty(name))
                {
                    name = "گروه انتخاب نشده است ...";
                }

                // BeginInvoke needs a window handle, so the form is polled every 100 ms until its
                // handle exists.
                while (!this.FindForm().IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || this.FindForm().IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // Checked again because the loop is skipped entirely when the handle already
                // exists.
                if (this.IsDisposed || this.FindForm().IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // The UI work is queued, not awaited, so the task returned by InitAsync can finish
                // before the tree is loaded.
                this.BeginInvoke(new Action(() =>
                {

                    // The queued delegate may run after the control or form was disposed, so the
                    // state is checked once more.
                    if (this.IsDisposed || this.FindForm().IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        ToolTip tip = new ToolTip();
                        tip.SetToolTip(this.picAddGroup, Utilities.GetTranslate("افزودن گروه جدید"));
                        tip.SetToolTip(this.picEditGroup, Utilities.GetTranslate("ویرایش گروه جاری"));
                        tip.SetToolTip(this.picMore, Utilities.GetTranslate("مشاهده بیشتر"));

                        this.txtName.Text = name;
                        UC_Groupping.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                        // Set before SetContextGuid so the tree loads with check boxes. The
                        // product's group guids become the ticked set; without a product, null is
                        // passed.
                        UC_Groupping.IsCheckBoxTree = true;
                        UC_Groupping.SetContextGuid(contextGuid, EnSystem.Accounting, Product?.GroupList.Select(q => q.GroupGuid).ToList());

                        UC_Groupping.CheckedChange += UC_Groupping_CheckedChange;
                        UC_Groupping.SelectedGroupChanged += UC_Groupping_SelectedGroupChanged;

                        // The collapsed height leaves only the 27-pixel caption box visible and
                        // hides the tree below it.
                        this.Height = 28;
                    }
                    catch (Exception ex)
                    {
                        ex.StartLog();
                    }
                }));
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }


        #endregion

        #region eventhandlers
        /// <summary>
        /// A null or empty list is ignored. With a product, each guid is added to or removed from
        /// its relations. Without one, the held list is updated, and a duplicate check keeps it
        /// unique: ticking A twice stores A once. Removing a guid that is not held does nothing.
        /// </summary>
        private async Task UC_Groupping_CheckedChange(List<Guid> groupGuidList, bool status)
        {
            try
            {
                if (groupGuidList?.Any() != true)
                {
                    return;
                }

                if (_tempGroupGuidList == null)
                {
                    _tempGroupGuidList = new List<Guid>();
                }

                if (status)
                {
                    foreach (var groupGuid in groupGuidList)
                    {
                        if (Product != null)
                        {
                            this.Product.AddToGroupRelationList(groupGuid);
                        }
                        else if ((_tempGroupGuidList?.FirstOrDefault(q => q == groupGuid) ?? Guid.Empty) == Guid.Empty)
                        {
                            _tempGroupGuidList.Add(groupGuid);
                        }
                    }
                }
                else
                {
                    foreach (var groupGuid in groupGuidList)
                    {
                        if (Product != null)
                        {
                            Product.RemoveFromGroupRelationList(groupGuid);
                        }
                        else
                        {
                            _tempGroupGuidList.Remove(groupGuid);
                        }
                    }
                }

                // The caption is rebuilt from the product's relations, or from the held list when
                // there is no product.
                var name = "";
                if (this.Product != null)
                {
                    name = await this.Product.GetGroupNameAsync();
                }
                else
                {
                    name = await PrdGroupBusiness.GetGroupNameAsync(ContextGuid, _tempGroupGuidList);
                }

                if (string.IsNullOrEmpty(name))
                {
                    name = "گروه انتخاب نشده است ...";
                }

                this.txtName.Text = name;
                this.CheckedChange?.Invoke(_tempGroupGuidList, status);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Keeps CurrentGroup in step with the tree so the edit button opens the group the user
        /// last selected.
        /// </summary>
        private void UC_Groupping_SelectedGroupChanged()
        {
            try
            {
                CurrentGroup = UC_Groupping.LastSelectedGroup;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Toggles between the collapsed height of 28 and the expanded height of 265, which matches
        /// the control's designed size.
        /// </summary>
        private void txtName_Click(object sender, EventArgs e)
        {
            try
            {
                if (UC_Groupping.Visible)
                {
                    UC_Groupping.Visible = false;
                    this.Height = 28;
                }
                else
                {
                    UC_Groupping.Visible = true;
                    this.Height = 265;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Collapses the drop-down when focus leaves the control, so the open tree does not cover
        /// controls below it.
        /// </summary>
        private void UcProductMultiGroup_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!UC_Groupping.Visible)
                {
                    return;
                }

                UC_Groupping.Visible = false;
                this.Height = 28;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Raised with a guid list and a flag. Tick events pass the held list and the tick status;
        /// picMore_Click passes the dialog's selection and true.
        /// </summary>
        public event Func<List<Guid>, bool, Task> CheckedChange;

        /// <summary>
        /// Opens the group form on a new, empty group business object. Any result other than OK
        /// leaves the tree untouched.
        /// </summary>
        private async void picAddGroup_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new Products.products_group.frmProductGroupNew(ContextGuid, new PrdGroupBusiness(ContextGuid)))
                {
                    FormCustom.Utilities.CheckVisibility(this, nameof(picAddGroup_Click));

                    if (await frm.ShowAsync(this) != DialogResult.OK)
                    {
                        return;
                    }
                    // The tree is reloaded so a newly created group appears. Reloading without a
                    // selection list drops the ticks, so the product's groups, or without a product
                    // the held group list, are applied again afterwards.
                    UC_Groupping.SetContextGuid(ContextGuid, EnSystem.Accounting);
                    // When a product exists but has no groups, neither branch runs and the
                    // reloaded tree stays unticked.
                    if (Product?.GroupList.Any() == true)
                    {
                        UC_Groupping.SelectedGroupGuids = Product.GroupList.Select(q => q.GroupGuid).ToList();
                    }
                    else if (Product == null && _tempGroupGuidList?.Any() == true)
                    {
                        UC_Groupping.SelectedGroupGuids = _tempGroupGuidList.ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Editing needs a group already selected in the tree; otherwise the click is ignored.
        /// </summary>
        private async void picEditGroup_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentGroup == null)
                {
                    return;
                }

                using (var frm = new Products.products_group.frmProductGroupNew(ContextGuid, CurrentGroup))
                {
                    FormCustom.Utilities.CheckVisibility(this, nameof(picEditGroup_Click));


                    if (await frm.ShowAsync(this) != DialogResult.OK)
                    {
                        return;
                    }
                    // The tree is reloaded so the edited group's new details show, and the
                    // product's ticks, or without a product the held group list, are applied again.
                    UC_Groupping.SetContextGuid(ContextGuid, EnSystem.Accounting);
                    if (Product?.GroupList.Any() == true)
                    {
                        UC_Groupping.SelectedGroupGuids = Product.GroupList.Select(q => q.GroupGuid).ToList();
                    }
                    else if (Product == null && _tempGroupGuidList?.Any() == true)
                    {
                        UC_Groupping.SelectedGroupGuids = _tempGroupGuidList.ToList();
                    }

                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Enter moves focus to the next control by sending a Tab key press. Other keys pass
        /// through unchanged.
        /// </summary>
        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Enter)
                {
                    return;
                }

                SendKeys.Send("{Tab}");

            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Opens the main group form with the product's type, or ProductService when there is no
        /// product, and the product's current groups preselected.
        /// </summary>
        private async void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new Products.products_group.frmProductGroupMainNew(ContextGuid
                ,Product?.Type??EnProductType.ProductService, true
                ,Product?.GroupList?.Select(q=>q.GroupGuid).ToList()))
                {
                    FormCustom.Utilities.CheckVisibility(this, nameof(picMore_Click));

                    if (await frm.ShowAsync(this) != DialogResult.OK)
                    {
                        return;
                    }

                    if (this.Product != null)
                    {
                        // An empty selection unticks all of the product's groups in the tree and
                        // clears its relations.
                        if (frm.SelectedGroupGuidList?.Any() != true)
                        {
                            UC_Groupping.SetNodeChecked(Product.GroupList?.Select(q=>q.GroupGuid).ToList(), false);

                            this.Product.ClearGroupRelationList();
                        }
                        else
                        {
                            // Groups the product has but the selection lacks are removed and
                            // unticked, then every selected guid is added. For example, with A and
                            // B on the product and B and C selected, A is removed and unticked,
                            // and B and C are passed to AddToGroupRelationList.
                            if (this.Product.GroupList?.Any() == true)
                            {
                                var deleteGroupGuidList = this.Product.GroupList.Select(q=>q.GroupGuid).Where(q=> !frm.SelectedGroupGuidList.Contains(q)).ToList();
                                if (deleteGroupGuidList?.Any() == true)
                                {
                                    foreach (var groupGuid in deleteGroupGuidList)
                                    {
                                        this.Product.RemoveFromGroupRelationList(groupGuid);
                                    }

                                    UC_Groupping.SetNodeChecked(deleteGroupGuidList, false);
                                }
                            }


                            foreach (var groupGuid in frm.SelectedGroupGuidList)
                            {
                                this.Product.AddToGroupRelationList(groupGuid);
                            }
                        }
                    }

                    // The tree's ticks are replaced by the dialog's selection. The held list is
                    // not updated here when there is no product.
                    UC_Groupping.SelectedGroupGuids = frm.SelectedGroupGuidList;

                    // The caption is built from the dialog's selection rather than from the
                    // product's relations.
                    var name = await PrdGroupBusiness.GetGroupNameAsync(ContextGuid, frm.SelectedGroupGuidList);

                    if (string.IsNullOrEmpty(name))
                    {
                        name = "گروه انتخاب نشده است ...";
                    }

                    this.txtName.Text = name;
                    this.CheckedChange?.Invoke(frm.SelectedGroupGuidList, true);
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        #endregion
    }
}
