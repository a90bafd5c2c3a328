/*
 * Shows an account hierarchy as a right-to-left tree that loads its children lazily, and raises
 * events when a node is selected or a context-menu item is clicked. InitAsync stores the context,
 * the flat ListData and the tafsil cache. It groups ListData by MasterGuid on a background task,
 * waits for the window handle, then builds the root nodes on the UI thread. Each node's Name is
 * its Guid string, so TreeNodeCollection.Find can locate a parent anywhere in the tree. Selecting
 * a node resolves it against ListData, raises OnAccountSelected, and, if the node has no children
 * yet, fills in the next level down according to the node's level and Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Windows.Forms;
using System.Threading;

namespace AccountingUi.Hesab.Forms.UC.Tree.AccountTree;

public partial class UcAccountTree : UserControl, IHasContext
{
    #region Properties
    /// <summary>
    /// Passed to every business-layer query, so it must be set by InitAsync before any node is
    /// loaded.
    /// </summary>
    public string ContextGuid { get; private set; }
    /// <summary>
    /// Flat list of every account. Selection only proceeds for nodes whose Guid appears here, and
    /// FillDictionaryAsync groups it by parent.
    /// </summary>
    public IEnumerable<AccountTreeModel> ListData { get; private set; }
    /// <summary>
    /// Cached tafsil rows. They supply the children of a TafsilGroup node and resolve a tafsil's
    /// group when inserting.
    /// </summary>
    public IEnumerable<TafsilBusiness> TafsilData { get; set; }
    public AccountTreeModel Current { get; private set; }
    /// <summary>
    /// Decides what a Moein node expands into: direct tafsils for KolMoeinTafsil, or tafsil groups
    /// for KolMoeinTafsilGroupTafsil.
    /// </summary>
    public EnAccountTreeType Type { get; private set; }
    #endregion

    #region Event
    /// <summary>
    /// Handlers receive a token that is cancelled as soon as another node is selected or after 60
    /// seconds. The returned Task is not awaited.
    /// </summary>
    public event Func<Guid, ENHesabLevel, CancellationToken, Task> OnAccountSelected;
    public event Func<Guid, ENHesabLevel, Task> OnAccountInsert;
    public event Func<Guid, ENHesabLevel, Task> OnAccountEdit;
    public event Func<Guid, ENHesabLevel, Task> OnAccountDelete;
    public event Func<Guid, ENHesabLevel, Task> OnAccountGardesh;
    #endregion

    #region Field
    /// <summary>
    /// Replaced on every selection, and the previous instance is cancelled first, so only the
    /// latest OnAccountSelected call keeps a live token.
    /// </summary>
    private CancellationTokenSource _fireEventToken = new CancellationTokenSource();
    #endregion

    #region ctor
    public UcAccountTree()
    {
        InitializeComponent();
    }
    #endregion

    #region Method
    /// <summary>
    /// Returns without touching the tree when the list is null or empty. Otherwise it only
    /// schedules the node build with BeginInvoke and does not wait for it to finish.
    /// </summary>
    public async Task InitAsync(string contextGuid, EnAccountTreeType _type, IEnumerable<AccountTreeModel> _list, IEnumerable<TafsilBusiness> _tafsilData)
    {
        try
        {
            // A 60-second limit on waiting for the handle. The same token is checked again inside
            // the UI-thread callback.
            var token = new CancellationTokenSource(60000).Token;

            ContextGuid = contextGuid;
            Type = _type;
            ListData = _list;
            TafsilData = _tafsilData;

            if (ListData is not {} || !ListData.Any())
                return;

            // Fire-and-forget. LoadTafsilWithMoeinParentAsync awaits _tafsilDicFillToken rather
            // than this task.
            _ = Task.Run(FillDictionaryAsync);

            // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
            // exists, the control is disposed or the token times out.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || token.IsCancellationRequested)
                 return;

            BeginInvoke(new Action(() =>
            {
                // The control may have been disposed between posting and running this callback.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    TV.Nodes.Clear();

                    // Image indexes follow the add order: 0 Blue, 1 Gold, 2 Green, 3 Purple, 4
                    // Red, 5 Cream. The ImageIndex values set on nodes below refer to these
                    // positions.
                    ImageList imageList = new ImageList();
                    imageList.Images.Add(Properties.Resources.Blue);
                    imageList.Images.Add(Properties.Resources.Gold);
                    imageList.Images.Add(Properties.Resources.Green);
                    imageList.Images.Add(Properties.Resources.Purple);
                    imageList.Images.Add(Properties.Resources.Red);
                    imageList.Images.Add(Properties.Resources.Cream);

                    TV.ImageList = imageList;

                    LoadHesabType();
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    /// <summary>
    /// Adds one top-level node per HesabType, without children. Their groups load only when a type
    /// node is first selected.
    /// </summary>
    private void LoadHesabType()
    {
        try
        {
            var list = HesabTypeBusiness.GetAll(ContextGuid);

            if (list is not {} || !list.Any())
                return;

            foreach (var t in list)
            {
                TreeNode node = new(t.Name)
                {
                    Name = t.Guid.ToString(),
                    ImageIndex = 3,
                    SelectedImageIndex = 3,
                };

                TV.Nodes.Add(node);
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    /// <summary>
    /// Adds the HesabGroups of one HesabType, ordered by Code, under the first node whose Name
    /// equals hTypeGuid. The image index is the numeric value of ENHesabLevel.HesabGroup, so that
    /// value selects a slot in the image list.
    /// </summary>
    private async Task LoadHesabGroupDataAsync(Guid hTypeGuid)
    {
        try
        {
            var listHesabGroup = await HesabGroupBusiness.GetAllAsync(ContextGuid, hTypeGuid, true);

            if (listHesabGroup is not { } || !listHesabGroup.Any())
                return;

            listHesabGroup = listHesabGroup.OrderBy(q => q.Code).ToList();

            foreach (var t in listHesabGroup)
            {
                // Find searches recursively by node Name, which holds the Guid string.
                TreeNode[] treeNodes = TV.Nodes.Find(hTypeGuid.ToString(), true);
                TreeNode node = new($"{t.Code} - {t.Name}")
                {
                    Name = t.Guid.ToString(),
                    ImageIndex = (int)ENHesabLevel.HesabGroup,
                    SelectedImageIndex = (int)ENHesabLevel.HesabGroup,
                };

                treeNodes[0].Nodes.Add(node);
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    /// <summary>
    /// Same pattern one level down: the Kols of a HesabGroup, ordered by Code, are added under the
    /// group's node.
    /// </summary>
    private async Task LoadKolDataAsync(Guid hGroupGuid)
    {
        try
        {
            // The second argument is passed as an empty string.
            var listKol = await KolBusiness.GetAllAsync(ContextGuid, "", status: true, groupHesab: hGroupGuid);

            if (listKol is not { } || !listKol.Any())
                return;

            listKol = listKol.OrderBy(q => q.Code).ToList();

            foreach (var t in listKol)
            {
                var searchedNodes = TV.Nodes.Find(hGroupGuid.ToString(), true);

                if (searchedNodes is null)
                    continue;

                TreeNode node = new($"{t.Code} - {t.Name}")
                {
                    Name = t.Guid.ToString(),
                    ImageIndex = (int)ENHesabLevel.Kol,
                    SelectedImageIndex = (int)ENHesabLevel.Kol,
                };

                searchedNodes[0].Nodes.Add(node);
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    /// <summary>
    /// Adds the Moeins of a Kol, ordered by Code, with image 4 (Red).
    /// </summary>
    private async Task LoadMoeinDataAsync(Guid kolGuid)
    {
        try
        {
            var listMoein = await MoeinBusiness.GetAllAsync(ContextGuid, "", kolGuid, status: true);
            if (listMoein is not {} || !listMoein.Any())
                return;

            listMoein = listMoein.OrderBy(q => q.Code).ToList();
            foreach (var t in listMoein)
            {
                TreeNode[] treeNodes = TV.Nodes.Find(kolGuid.ToString(), true);
                TreeNode node = new($"{t.Code} - {t.Name}")
                {
                    Name = t.Guid.ToString(),
                    ImageIndex = 4,
                    SelectedImageIndex = 4,
                };

                treeNodes[0].Nodes.Add(node);
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    /// <summary>
    /// Builds the TafsilGroup children of a Moein, sorted by Name, with image 0 (Blue). Only groups
    /// with status true are considered.
    /// </summary>
    private async Task LoadTafsilGroupDataAsync(Guid moeinGuid)
    {
        try
        {
            IEnumerable<TafsilGroupBusiness> listTafsilGroup = await TafsilGroupBusiness.GetAllAsync(ContextGuid, status: true);

            if (listTafsilGroup is not {} || !listTafsilGroup.Any())
                return;

            // Relation rows link this Moein to its allowed tafsil groups. The third argument is
            // null.
            IEnumerable<MoeinTafsilGroupRelationsBusiness> moeinTafsilRelation = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, moeinGuid, null);

            if (moeinTafsilRelation is not {} || !moeinTafsilRelation.Any())
            {
                // When the Moein has no relation rows, this falls back to floating groups
                // whose MoeinBuyGuid is this Moein.
                listTafsilGroup = listTafsilGroup.Where(q => q.Type == EnTafsilGroupType.Floating && q.MoeinBuyGuid == moeinGuid);
            }
            else
            {
                // Keeps only groups whose Guid appears in a relation row. For example, relations
                // naming groups A and C out of A, B and C leave A and C.
                listTafsilGroup = listTafsilGroup.Where(q => moeinTafsilRelation.Select(p => p.TafsilGroupGuid).Contains(q.Guid));
            }

            if (listTafsilGroup is not {} || !listTafsilGroup.Any())
                return;

            listTafsilGroup = listTafsilGroup.OrderBy(q => q.Name).ToList();
            foreach (var t in listTafsilGroup)
            {
                TreeNode[] treeNodes = TV.Nodes.Find(moeinGuid.ToString(), true);
                TreeNode node = new(t.Name)
                {
                    Name = t.Guid.ToString(),
                    ImageIndex = 0,
                    SelectedImageIndex = 0,
                };

                treeNodes[0].Nodes.Add(node);
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    /// <summary>
    /// Adds the tafsils whose MasterGuid is this Moein, taken from the prebuilt dictionary instead
    /// of a new query, ordered by Code, with image 5 (Cream).
    /// </summary>
    private async Task LoadTafsilWithMoeinParentAsync(Guid moeinGuid)
    {
        try
        {
            // Waits until FillDictionaryAsync has finished. It completes even when the fill
            // failed, so this never waits forever.
            await _tafsilDicFillToken.Task;

            _tafsilDic.TryGetValue(moeinGuid, out List<AccountTreeModel> listTafsil);

            if (listTafsil is not {} || !listTafsil.Any())
                return;

            // The group may hold rows of any level that share this MasterGuid, so only
            // Tafsil-level rows are kept.
            listTafsil = listTafsil?.Where(q => q.Level == ENHesabLevel.Tafsil).OrderBy(q => q.Code).ToList();

            // Drawing is paused and the tree hidden while nodes are added. The finally block
            // undoes all three steps, including after an exception.
            this.SuspendDrawing();
            TV.BeginUpdate();
            TV.Visible = false;

            if (listTafsil is {})
            {
                foreach (var t in listTafsil)
                {
                    TreeNode[] treeNodes = TV.Nodes.Find(moeinGuid.ToString(), true);
                    TreeNode node = new($"{t.Code} - {t.Name}")
                    {
                        Name = t.Guid.ToString(),
                        ImageIndex = 5,
                        SelectedImageIndex = 5,
                    };

                    treeNodes[0].Nodes.Add(node);
                }
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
        finally
        {
            TV.EndUpdate();
            TV.Visible = true;
            this.ResumeDrawing();
        }
    }
    /// <summary>
    /// Adds tafsils from the TafsilData cache whose TafsilGroupGuid matches, ordered by Code, under
    /// the selected TafsilGroup node.
    /// </summary>
    private void LoadTafsilWithGroupParent(Guid tafsilGroupGuid, Guid moeinGuid)
    {
        try
        {
            var tafsil = TafsilData?.Where(q => q.TafsilGroupGuid == tafsilGroupGuid);

            if (tafsil is not {} || !tafsil.Any())
                return;

            tafsil = tafsil.OrderBy(q => q.Code).ToList();

            this.SuspendDrawing();
            TV.BeginUpdate();
            TV.Visible = false;
            foreach (var t in tafsil)
            {
                // A tafsil group can appear under several Moeins, so Find may return more than one
                // node with this Name.
                var treeNodes = TV.Nodes.Find(tafsilGroupGuid.ToString(), true);

                if (treeNodes is not {} || !treeNodes.Any())
                    continue;

                foreach (var tn in treeNodes)
                {
                    // Comparing full paths picks the instance the user actually expanded. The
                    // other copies keep no children and will load their own when selected.
                    if (tn.FullPath != TV.SelectedNode.FullPath)
                        continue;
                    
                    TreeNode node = new($"{t.Code} - {t.Name}")
                    {
                        Name = t.Guid.ToString(),
                        ImageIndex = 5,
                        SelectedImageIndex = 5,
                    };

                    tn.Nodes.Add(node);
                }
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
        finally
        {
            TV.EndUpdate();
            TV.Visible = true;
            this.ResumeDrawing();
        }
    }

    /// <summary>
    /// Maps each MasterGuid to every ListData row with that parent. It is replaced wholesale by
    /// FillDictionaryAsync.
    /// </summary>
    private Dictionary<Guid, List<AccountTreeModel>> _tafsilDic = new();
    /// <summary>
    /// Runs synchronously and returns a completed task, so all the work happens on the thread
    /// Task.Run chose.
    /// </summary>
    private Task FillDictionaryAsync() //performance gains
    {
        try
        {
            // GroupBy yields each key once, so the Add calls below cannot collide on duplicate
            // keys.
            var groupList = ListData.GroupBy(q => q.MasterGuid); //group by moeinGuid

            _tafsilDic = new ();

            foreach (var g in groupList)
            {
                _tafsilDic.Add(g.Key, g.Select(q => q).ToList());
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
        finally
        {
            // Signals readiness in finally, so waiters resume even if grouping threw. TrySetResult
            // does nothing if a result was already set.
            _tafsilDicFillToken.TrySetResult(true);
        }
        return Task.CompletedTask;
    }

    TaskCompletionSource<bool> _tafsilDicFillToken = new TaskCompletionSource<bool>();
    #endregion

    #region Events
    /// <summary>
    /// Ends early when there is no OnAccountSelected subscriber, and that also skips child loading.
    /// Loading happens once per node, because it only runs while the node has no children.
    /// </summary>
    private async void TV_AfterSelect(object sender, TreeViewEventArgs e)
    {
        try
        {
            if (IsDisposed || TV.SelectedNode == null || OnAccountSelected is null)
                return;

            mnuAdd.Enabled = mnuEdit.Enabled = mnuDelete.Enabled = mnuGardesh.Enabled = true;

            // Every node's Name is a Guid string set when the node was created, so this parse
            // expects that format.
            var selectedGuid = Guid.Parse(TV.SelectedNode.Name);

            if (selectedGuid == Guid.Empty)
                return;

            // A node that is in the tree but not in ListData stops here: no event is raised and no
            // children are loaded.
            Current = ListData?.FirstOrDefault(q => q.Guid == selectedGuid);

            if (Current is null)
                return;

            _fireEventToken?.Cancel();
            _fireEventToken = new CancellationTokenSource(60000);
            var token = _fireEventToken.Token;
                
            // Invoked without await, so child loading below starts without waiting for the
            // handlers.
            OnAccountSelected?.Invoke(selectedGuid, Current.Level, token);

            // Menu actions are disabled for the two top levels but stay enabled for Kol and
            // deeper.
            if (Current.Level == ENHesabLevel.HesabType || Current.Level == ENHesabLevel.HesabGroup)
                mnuAdd.Enabled = mnuEdit.Enabled = mnuDelete.Enabled = mnuGardesh.Enabled = false;

            // Nodes that already have children, and Tafsil leaves, are not expanded again.
            if (TV.SelectedNode.Nodes.Count != 0 || Current.Level == ENHesabLevel.Tafsil)
                return;

            switch (Current.Level)
            {
                case ENHesabLevel.HesabType:
                    await LoadHesabGroupDataAsync(Current.Guid);
                    break;

                case ENHesabLevel.HesabGroup:
                    await LoadKolDataAsync(Current.Guid);
                    break;

                case ENHesabLevel.Kol:
                    await LoadMoeinDataAsync(Current.Guid);
                    break;

                // Any Type other than these two cases loads nothing under a Moein.
                case ENHesabLevel.Moein:
                    switch (Type)
                    {
                        case EnAccountTreeType.KolMoeinTafsil:
                            await LoadTafsilWithMoeinParentAsync(Current.Guid);
                            break;

                        case EnAccountTreeType.KolMoeinTafsilGroupTafsil:
                            await LoadTafsilGroupDataAsync(Current.Guid);
                            break;
                    }

                    break;

                case ENHesabLevel.TafsilGroup:
                    // The tafsils come from TafsilData, which the caller must have supplied to
                    // InitAsync or through the property.
                    LoadTafsilWithGroupParent(Current.Guid, Current.MasterGuid);
                    break;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
    /// <summary>
    /// Sends the Guid of the parent under which the new account should go, along with the current
    /// level. For non-KolMoeinTafsil trees that parent depends on the level.
    /// </summary>
    private void mnuAdd_Click(object sender, EventArgs e)
    {
        try
        {
            if (IsDisposed || Current is null || OnAccountInsert is null)
                return;

            if (Type == EnAccountTreeType.KolMoeinTafsil)
            {
                // In KolMoeinTafsil mode the parent of the current node is sent, so the new account
                // becomes its sibling.
                OnAccountInsert.Invoke(Current.MasterGuid, Current.Level);
            }
            else //KolMoeinTafsilGroupTafsil
            {
                if (Current.Level == ENHesabLevel.TafsilGroup)
                {
                    OnAccountInsert.Invoke(Current.Guid, Current.Level); //هنگام درج تفصیل پدر تفصیل که همان گروه تفصیل می باشد را ارسال می کنیم 
                }
                else if (Current.Level == ENHesabLevel.Tafsil)
                {
                    //using cached value
                    var tafsil = TafsilData?.FirstOrDefault(q => q.Guid == Current.Guid);
                    // A tafsil missing from the cache raises no insert event.
                    if (tafsil is not null)
                        OnAccountInsert.Invoke(tafsil.TafsilGroupGuid, Current.Level);
                }
                else
                {
                    // For Kol, Moein and other levels, the node's own parent is sent.
                    OnAccountInsert.Invoke(Current.MasterGuid, Current.Level);
                }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
    /// <summary>
    /// Passes the current account's own Guid and level. The handler's Task is not awaited.
    /// </summary>
    private void mnuEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (IsDisposed || Current is null || OnAccountEdit is null)
                return;

            OnAccountEdit.Invoke(Current.Guid, Current.Level);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
    /// <summary>
    /// Same shape as edit: the current Guid and level go to OnAccountDelete, which is not awaited.
    /// </summary>
    private void mnuDelete_Click(object sender, EventArgs e)
    {
        try
        {
            if (IsDisposed || Current is null || OnAccountDelete is null)
                return;

            OnAccountDelete.Invoke(Current.Guid, Current.Level);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
    /// <summary>
    /// Raises OnAccountGardesh for the current account. Its Task is not awaited.
    /// </summary>
    private void mnuGardesh_Click(object sender, EventArgs e)
    {
        try
        {
            if (IsDisposed || Current is null || OnAccountGardesh is null)
                return;

            OnAccountGardesh?.Invoke(Current.Guid, Current.Level);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
    #endregion
}
