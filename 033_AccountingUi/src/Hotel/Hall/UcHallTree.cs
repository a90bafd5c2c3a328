/*
 * Shows halls as a tree in a Windows Forms control: halls without a master become root nodes,
 * halls under a master become its child nodes, and each node's Name holds the hall Guid as text.
 * SetContextGuid stores the context and starts LoadDataAsync, which clears the tree, caches every
 * hall for selection lookups and then builds the tree through LoadTvNodesAsync. The load task is
 * kept so SelectedListAsync waits for it before reading checked nodes. Selecting or checking a
 * node sets CurrentGuid and raises SelectedGroupChanged; checking a root hall also checks or
 * unchecks its direct children, and checking a child updates its parent.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Hotel;
using Serilog;

#endregion

namespace AccountingUi.Hotel.Hall
{
  public partial class UcHallTree : UserControl, IHasContext
  {
    #region Constructors

    public UcHallTree()
    {
      InitializeComponent();
    }

    #endregion

    #region Fields

    /// <summary>
    /// Every hall Guid added to the tree; SetNodeChecked acts only on Guids found here.
    /// </summary>
    List<Guid> _allGuid;
    /// <summary>
    /// Overwritten by each LoadTvNodesAsync call, so after loading it holds the level fetched last.
    /// </summary>
    IEnumerable<HallBusiness> _listData;
    /// <summary>
    /// All halls of the context, fetched without filtering; TV_AfterSelect finds LastSelectedItem
    /// here.
    /// </summary>
    IEnumerable<HallBusiness> _tempList;
    bool _isDisposed;
    Guid _guid;
    /// <summary>
    /// Awaited by SetDataInListAsync so checked halls are read only after the tree is built.
    /// </summary>
    Task _loadDataTask;
    string _contextGuid;
    private EnSystem _system;

    #endregion

    #region Events

    public event Action SelectedGroupChanged;

    #endregion

    #region Properties

    public string ContextGuid => _contextGuid;

    public bool IsDisposed => base.IsDisposed || _isDisposed;

    public new Font Font
    {
      get => TV.Font;
      set => TV.Font = value;
    }

    public bool IsCheckBoxTree
    {
      get => TV.CheckBoxes;
      set => TV.CheckBoxes = value;
    }

    public Guid CurrentGuid
    {
      get => _guid;
      set => _guid = value;
    }

    /// <summary>
    /// Finds the node named by CurrentGuid anywhere in the tree and returns its check state; false
    /// for a non-checkbox tree, when no node matches, or on error.
    /// </summary>
    public bool IsChecked
    {
      get
      {
        try
        {
          if (!IsCheckBoxTree)
            return false;

          var find = TV.Nodes.Find(CurrentGuid.ToString(), true);
          if (find is null)
            return TV.SelectedNode?.Checked ?? false;

          if (find != null && find.Any())
            return find?.First()?.Checked ?? false;
        }
        catch (Exception? ex)
        {
          Log.Error(ex, "");
        }
        return false;
      }
    }

    /// <summary>
    /// The getter gathers the Guids of checked nodes depth-first; the setter only checks the given
    /// nodes and leaves others as they are.
    /// </summary>
    public List<Guid> SelectedGuids
    {
      get
      {
        var listGuids = new List<Guid>();
        try
        {
          foreach (TreeNode treeNode in TV.Nodes) listGuids.AddRange(GetNodeGuids(treeNode));
        }
        catch (Exception? ex)
        {
          Log.Error(ex, "");
        }
        return listGuids;
      }
      set => SetNodeChecked(value, true);
    }

    public HallBusiness LastSelectedItem { get; private set; }

    #endregion

    #region Methods

    /// <summary>
    /// A null or empty context is ignored and the earlier state stays; the load is started but not
    /// awaited here.
    /// </summary>
    public void SetContextGuid(string contextGuid, EnSystem systemAccess, bool loadGuidEmpty = false)
    {
      try
      {
        if (string.IsNullOrEmpty(contextGuid))
          return;

        _system = systemAccess;
        _contextGuid = contextGuid;
        _loadDataTask = LoadDataAsync(loadGuidEmpty);
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }

    public Task<List<HallBusiness>> SelectedListAsync()
    {
      return SetDataInListAsync(TV.Nodes);
    }

    /// <summary>
    /// Adds a parent before its descendants: checked root A with checked child B and unchecked
    /// child C gives [A, B]. A parse error is logged and rethrown, so SelectedGuids returns only
    /// what earlier roots gave.
    /// </summary>
    List<Guid> GetNodeGuids(TreeNode node)
    {
      try
      {
        var nodes = new List<Guid>();
        if (node.Checked)
          nodes.Add(Guid.Parse(node.Name));

        if (node.Nodes.Count > 0)
          foreach (TreeNode treeNode in node.Nodes)
            nodes.AddRange(GetNodeGuids(treeNode));

        return nodes;
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
        throw;
      }
    }

    /// <summary>
    /// With no parent, fetches masterless halls and adds them as roots; otherwise checks the parent
    /// exists, fetches halls under it and attaches each to the node named by its master. Each level
    /// is sorted by Title and expanded depth-first.
    /// </summary>
    async Task LoadTvNodesAsync(Guid? parent, bool loadGuidEmpty)
    {
      try
      {
        _allGuid ??= new List<Guid>();
        if ((parent ?? Guid.Empty) != Guid.Empty)
        {
          var hall = await HallBusiness.GetAsync(ContextGuid, parent.Value);
          if (hall != null)
          {
            var items = await HallBusiness.GetAllAsync(ContextGuid,
              new HallFilter {MasterGuid = parent});
            _listData = items?.Where(q => q.MasterGuid != null && q.MasterGuid == hall.Guid);
          }
        }
        else
        {
          var items = await HallBusiness.GetAllAsync(ContextGuid, new HallFilter
          {
            IsLoadGuidEmpty = loadGuidEmpty
          });
          _listData = items?.Where(q => (q.MasterGuid ?? Guid.Empty) == Guid.Empty);
        }

        if (!(_listData?.Any() ?? false))
          return;

        _listData = _listData.OrderBy(q => q.Title);
        foreach (var item in _listData)
        {
          if ((parent ?? Guid.Empty) == Guid.Empty)
          {
            _allGuid.Add(item.Guid);
            TV.Nodes.Add(item.Guid.ToString(), item.Title);
          }
          else
          {
            // The parent node was added before this recursion, so Find by the master Guid locates
            // it.
            TV.Nodes.Find(item.MasterGuid.ToString(), true)![0].Nodes.Add(item.Guid.ToString(), item.Title);
            _allGuid.Add(item.Guid);
          }

          // At root level the recursion is skipped only for an empty Guid; deeper levels always
          // recurse.
          if (parent != null || item.Guid != Guid.Empty)
            await LoadTvNodesAsync(item.Guid, false);
        }
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }

    /// <summary>
    /// For each checked node the hall is fetched again by Guid, parent before descendants; on an
    /// error the list gathered so far is returned.
    /// </summary>
    async Task<List<HallBusiness>> SetDataInListAsync(TreeNodeCollection nodes)
    {
      var list = new List<HallBusiness>();

      try
      {
        await _loadDataTask;
        foreach (TreeNode node in nodes)
        {
          if (node.Checked)
          {
            var item = await HallBusiness.GetAsync(ContextGuid, Guid.Parse(node.Name));
            if (item != null)
              list.Add(item);
          }

          list.AddRange(await SetDataInListAsync(node.Nodes));
        }
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }

      return list;
    }

    void SetNodeChecked(List<Guid> items, bool status)
    {
      try
      {
        // A null list is treated as empty, so nothing gets checked.
        if (items == null) items = new List<Guid>();

        foreach (var item in _allGuid ?? new List<Guid>())
        {
          if (items.Contains(item))
            SetNodeChecked_(item, TV.Nodes, status);
        }
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }

    /// <summary>
    /// Sets the hall's IsChecked and the node's check state; the first match in a collection ends
    /// that walk.
    /// </summary>
    void SetNodeChecked_(Guid item, TreeNodeCollection nodes, bool status)
    {
      try
      {
        foreach (TreeNode tn in nodes)
        {
          if (item.ToString() == tn.Name)
          {
            var i = _listData.FirstOrDefault(q => q.Guid == item);
            if (i != null)
              i.IsChecked = status;

            if (tn.Checked != status)
              tn.Checked = status;

            return;
          }

          SetNodeChecked_(item, tn.Nodes, status);
        }
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }

    async Task LoadDataAsync(bool loadGuidEmpty)
    {
      try
      {
        TV.Nodes.Clear();
        // Cached before the tree is built so selection lookups see every hall.
        _tempList = await HallBusiness.GetAllAsync(_contextGuid, new HallFilter());
        await LoadTvNodesAsync(null, loadGuidEmpty);
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }

    /// <summary>
    /// The _isDisposed flag makes later calls do nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (_isDisposed)
          return;

        _isDisposed = true;
        components?.Dispose();
        base.Dispose(disposing);
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }

    /// <summary>
    /// A parent ends up checked when any child is checked: with three children and one checked it
    /// is checked, with none checked unchecked. Setting Checked from code raises AfterCheck with an
    /// Unknown action, which TV_AfterCheck skips, so grandparents are not updated.
    /// </summary>
    private void UpdateParentState(TreeNode tn)
    {
      try
      {
        if (tn == null)
          return;
        var uncheckedCount = 0;
        var checkCount = 0;
        foreach (TreeNode item in tn.Nodes)
          if (item.Checked)
            checkCount++;
          else
            uncheckedCount++;

        if (checkCount == tn.Nodes.Count && uncheckedCount == 0)
          tn.Checked = true;
        if (uncheckedCount == tn.Nodes.Count && checkCount == 0)
          tn.Checked = false;
        if (uncheckedCount != 0 && checkCount != 0)
          tn.Checked = true;
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }


    private void TV_AfterSelect(object sender, TreeViewEventArgs e)
    {
      try
      {
        if (TV.SelectedNode == null) return;

        CurrentGuid = Guid.Parse(TV.SelectedNode.Name);
        LastSelectedItem = _tempList?.SingleOrDefault(q => q.Guid == CurrentGuid);

        SelectedGroupChanged?.Invoke();
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void TV_AfterCheck(object sender, TreeViewEventArgs e)
    {
      try
      {
        // Changes made from code, as in SetNodeChecked_ or UpdateParentState, come with an Unknown
        // action and are skipped here, so they do not cascade.
        if (e.Action == TreeViewAction.Unknown)
          return;

        if (!IsCheckBoxTree)
          return;

        CurrentGuid = Guid.Parse(e.Node.Name);
        var item = await HallBusiness.GetAsync(ContextGuid, CurrentGuid);
        if (item != null)
        {
          if (e.Node.Parent != null)
            UpdateParentState(e.Node.Parent);

          // Only a root hall passes its state on to its direct children.
          if ((item?.MasterGuid ?? Guid.Empty) != Guid.Empty)
            return;

          var list = await HallBusiness.GetAllAsync(ContextGuid, new HallFilter
          {
            MasterGuid = item.Guid
          });
          SetNodeChecked(list.Select(q => q.Guid).ToList(), e.Node.Checked);
        }
      }
      catch (Exception? ex)
      {
        Log.Error(ex, "");
      }
      finally
      {
        // Runs in finally, so listeners are told even after the early returns above or an error.
        SelectedGroupChanged?.Invoke();
      }
    }

    #endregion
  }
}
