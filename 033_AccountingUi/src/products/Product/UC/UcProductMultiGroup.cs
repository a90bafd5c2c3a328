/*
 * A collapsible picker for linking a product to several groups: a read-only text box shows the
 * group name text, and clicking it opens an embedded checkbox tree of groups below it. InitAsync
 * stores the product and context, loads the name, waits for the form's handle, and then, on the UI
 * thread, wires the tree's events and collapses the control to its header row. Ticking or
 * unticking nodes updates the product's group links, or a held list of group ids when there is no
 * product, then refreshes the name and raises CheckedChange. The add, edit and more buttons open
 * group dialogs and then reload or re-tick the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Products.products_group;
using EntityCache.Business;
using EntityCache.Business.Accounting.Selection;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product.UC;

public partial class UcProductMultiGroup : UserControl
{
    #region publics

    public ProductBusiness Product { get; private set; }
    public string ContextGuid { get; private set; }
    public PrdGroupBusiness CurrentGroup { get; private set; }

    #endregion

    #region privates

    /// <summary>
    /// Collects ticked group ids only while Product is null, and stays null until the first tick
    /// event. Tick events always pass this list, not the product's links, to CheckedChange
    /// subscribers.
    /// </summary>
    private List<Guid> _tempGroupGuidList;

    #endregion


    #region Init

    public async Task InitAsync(string contextGuid, ProductBusiness prd, CancellationToken token)
    {
        try
        {
            Product     = prd;
            ContextGuid = contextGuid;

            #region GetGroup

            // The name is loaded before waiting for the handle; a null product or an empty name
            // falls back to the placeholder text.
            var name = "";
            if (Product != null)
            {
                var groupName = await Product.GetGroupNameAsync();
                name = groupName;
            }

            if (string.IsNullOrEmpty(name))
                name = "گروه انتخاب نشده است ...";
            #endregion

            // BeginInvoke needs a window handle, so this polls every 100 ms until the form has
            // one. It gives up silently if the control or form is disposed or the token is
            // cancelled.
            while (!FindForm().IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || FindForm().IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || FindForm().IsDisposed || token.IsCancellationRequested)
                return;
            BeginInvoke(new Action(() =>
            {
                // The checks are repeated because the queued delegate runs later, when either
                // object may already be gone.
                if (IsDisposed || FindForm().IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    ToolTip t = new();
                    t.SetToolTip(picAddGroup, PacketParser.Utilities.GetTranslate("افزودن گروه جدید"));
                    t.SetToolTip(picEditGroup, PacketParser.Utilities.GetTranslate("ویرایش گروه جاری"));
                    t.SetToolTip(picMore, PacketParser.Utilities.GetTranslate("مشاهده بیشتر"));
                    txtName.Text    = name;
                    UC_Groupping.Font = APPSettings.Font;
                    UC_Groupping.IsCheckBoxTree = true;
                    // Turns the tree into checkbox mode and passes the product's current group ids
                    // so its existing links show as ticked. With no product, null is passed and
                    // nothing starts ticked.
                    UC_Groupping.SetContextGuid(ContextGuid, EnSystem.Sanad, Product?.GroupList?.Select(q => q.GroupGuid).ToList());

                    // Handlers are attached here rather than in the constructor, so tick and
                    // selection events reach this control only after InitAsync has run.
                    UC_Groupping.CheckedChange  += UC_Groupping_CheckedChange;
                    UC_Groupping.SelectedGroupChanged += UC_Groupping_SelectedGroupChanged;
                    // 28 pixels shows only the 27-pixel text box row; 265 is the expanded size set
                    // by the designer.
                    Height                      =  28;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

    private async Task UC_Groupping_CheckedChange(List<Guid> groupGuidList, bool status)
    {
        try
        {
            // A null or empty list returns at once: no links change, the name is not refreshed and
            // no event is raised.
            if (!(groupGuidList?.Any() ?? false)) return;

            if (_tempGroupGuidList == null)
                _tempGroupGuidList = new List<Guid>();

            if (status)
            {
                foreach (var groupGuid in groupGuidList)
                {
                    if (Product != null)
                        Product.AddToGroupRelationList(groupGuid);
                    else
                    {
                        // FirstOrDefault yields Guid.Empty when the id is absent, so an id is
                        // added only once. For example, with held list {A}, ticking A again finds
                        // A and skips the add.
                        if ((_tempGroupGuidList?.FirstOrDefault(q => q == groupGuid) ?? Guid.Empty) == Guid.Empty)
                            _tempGroupGuidList.Add(groupGuid);
                    }
                }
            }
            else
            {
                foreach (var groupGuid in groupGuidList)
                {
                    if (Product != null)
                        Product.RemoveFromGroupRelationList(groupGuid);
                    else
                        _tempGroupGuidList.Remove(groupGuid);
                }
            }

            // With a product, the name comes from its own links; otherwise it is built from the
            // held ids in this context.
            var name = "";
            if (Product != null)
                name = await Product.GetGroupNameAsync();
            else
                name = await PrdGroupBusiness.GetGroupNameAsync(ContextGuid, _tempGroupGuidList);

            if (string.IsNullOrEmpty(name))
                name = "گروه انتخاب نشده است ...";
            txtName.Text = name;
            CheckedChange?.Invoke(_tempGroupGuidList, status);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private void UC_Groupping_SelectedGroupChanged()
    {
        try
        {
            // The last node selected in the tree becomes the group that the edit button opens.
            CurrentGroup = UC_Groupping.LastSelectedGroup;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    
    public UcProductMultiGroup()
    {
        InitializeComponent();
    }

    private void txtName_Click(object sender, EventArgs e)
    {
        try
        {
            // Each click toggles between the collapsed header and the expanded tree.
            if (UC_Groupping.Visible)
            {
                UC_Groupping.Visible = false;
                Height               = 28;
            }
            else
            {
                UC_Groupping.Visible = true;
                Height               = 265;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    public event Func<List<Guid>, bool, Task> CheckedChange;

    private void UcProductMultiGroup_Leave(object sender, EventArgs e)
    {
        try
        {
            // Collapses the tree when focus leaves the control, so an open list does not stay over
            // the form.
            if (!UC_Groupping.Visible)
                return;
            
            UC_Groupping.Visible = false;
            Height               = 28;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void picAddGroup_Click(object sender, EventArgs e)
    {
        try
        {
            FRMProductsGroup frm = new(new PrdGroupBusiness(ContextGuid));
            this.CheckVisibility();

            if (await frm.ShowAsync(this) != DialogResult.OK)
                return;

            // Reloads the tree so a newly saved group appears. Ticks are then restored from the
            // product's links or the held group list, since the reload passes no selection.
            UC_Groupping.SetContextGuid(ContextGuid, EnSystem.Sanad, null);
            if (Product?.GroupList?.Any() ?? false)
                UC_Groupping.SelectedGroupGuids = Product.GroupList.Select(q => q.GroupGuid).ToList();
            else if (Product == null && (_tempGroupGuidList?.Any() ?? false))
                UC_Groupping.SelectedGroupGuids = _tempGroupGuidList.ToList();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void picEditGroup_Click(object sender, EventArgs e)
    {
        try
        {
            // Editing does nothing until a group has been selected in the tree.
            if (CurrentGroup == null)
                return;


            FRMProductsGroup frm = new(CurrentGroup);
            this.CheckVisibility();

            if (await frm.ShowAsync(this) != DialogResult.OK)
                return;

            // Same reload and re-tick as after adding, so a renamed group shows its new text
            // without losing ticks.
            UC_Groupping.SetContextGuid(ContextGuid, EnSystem.Sanad, null);
            if (Product?.GroupList?.Any() ?? false)
                UC_Groupping.SelectedGroupGuids = Product.GroupList.Select(q => q.GroupGuid).ToList();
            else if (Product == null && (_tempGroupGuidList?.Any() ?? false))
                UC_Groupping.SelectedGroupGuids = _tempGroupGuidList.ToList();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void txtName_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Enter acts like Tab and moves focus to the next control.
            if (e.KeyCode != Keys.Return) return;
            SendKeys.Send("{Tab}");
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void picMore_Click(object sender, EventArgs e)
    {
        try
        {
            // The dialog starts with the product's linked ids; with no product it gets null, so
            // held ids are not passed in.
            frmProductGroupMainNew frm = new(ContextGuid, true,
                Product?.GroupList?.Select(q => q.GroupGuid).ToList());
            if (await frm.ShowAsync(this) != DialogResult.OK) return;

            if (Product != null)
            {
                if (!(frm.SelectedGroupGuidList?.Any() ?? false))
                {
                    // An empty selection unticks every linked node and drops all of the product's
                    // links.
                    UC_Groupping.SetNodeChecked(Product.GroupList?.Select(q => q.GroupGuid).ToList(), false);
                    Product.ClearGroupRelationList();
                }
                else
                {
                    if (Product.GroupList?.Any() ?? false)
                    {
                        // Removed groups are linked ones missing from the new selection. For
                        // example, linked {A, B} and selected {B, C} gives {A}: A is unlinked and
                        // unticked, then B and C are added.
                        var removedGroups = Product.GroupList?.Select(q => q.GroupGuid)
                            .Where(q => !frm.SelectedGroupGuidList.Contains(q)).ToList();
                        if (removedGroups?.Any() ?? false)
                        {
                            foreach (var groupGuid in removedGroups)
                                Product.RemoveFromGroupRelationList(groupGuid);

                            UC_Groupping.SetNodeChecked(removedGroups, false);
                        }
                    }

                    foreach (var groupGuid in frm.SelectedGroupGuidList)
                        Product.AddToGroupRelationList(groupGuid);
                }
            }

            // The dialog's selection is applied to the tree whether or not a product exists; the
            // held list is not changed here.
            UC_Groupping.SelectedGroupGuids = frm.SelectedGroupGuidList;

            var name = await PrdGroupBusiness.GetGroupNameAsync(ContextGuid, frm.SelectedGroupGuidList) ?? "";
            if (string.IsNullOrEmpty(name))
                name = "گروه انتخاب نشده است ...";
            txtName.Text = name;
            // Raised with status true even when the selection came back empty.
            CheckedChange?.Invoke(frm.SelectedGroupGuidList, true);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
}
