/*
 * Shows hall records for one context as a WinForms tree, optionally with checkboxes.
 * SetContextGuid starts an asynchronous load that clears the tree, caches every hall in _tempList,
 * then adds nodes recursively from the root halls down, keying each node by its record's Guid
 * string. Selecting or checking a node updates CurrentGuid and raises SelectedGroupChanged.
 * Checking a root hall copies its state onto its direct children, and a user check on a child
 * recalculates that child's parent. SelectedGuids and SelectedListAsync read the checked nodes
 * back, and the latter first waits for the load task.
 */
using EntityCache.Business.Accounting.Hotel;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Hotel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hotel.Hall
{
    public  partial class UcHallTree : UserControl , IHasContext
    {
        /// <summary>
        /// Every Guid added as a node during loading, roots and children alike; SetNodeChecked only
        /// checks Guids found here.
        /// </summary>
        private List<Guid> _allGuid;
        /// <summary>
        /// Reassigned at each level of the recursive load, so after loading it holds whatever the
        /// last recursion level fetched, not the whole tree.
        /// </summary>
        private IEnumerable<HallBusiness> _listData;
        /// <summary>
        /// Full list of halls fetched once per load; AfterSelect looks up LastSelectedItem here.
        /// </summary>
        private IEnumerable<HallBusiness> _tempList;
        private bool _isDisposed;
        private Guid _guid;
        /// <summary>
        /// Kept so SelectedListAsync can wait until the tree is fully built before reading check
        /// states.
        /// </summary>
        private Task _loadDataTask;
        private string _contextGuid;
        private PacketParser.Entities.EnSystem _system;
        public event Action SelectedGroupChanged;


        public string ContextGuid => _contextGuid;

        /// <summary>
        /// Reports disposed once either the base control or this class's own Dispose has run.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        public new Font Font { get => TV.Font; 
            set => TV.Font = value; 
        }

        public bool IsCheckBoxTree
        {
            get => TV.CheckBoxes;
            set => TV.CheckBoxes = value; 
        }

        public Guid CurrentGuid { get => _guid;
            set => _guid = value; 
        }
        /// <summary>
        /// Looks up the node keyed by CurrentGuid anywhere in the tree and returns its check state;
        /// without checkboxes, with no match, or on an exception the result is false.
        /// </summary>
        public bool IsChecked  { 
            get {
                try
                {
                    if (!IsCheckBoxTree)    return false;

                    var nodes = TV.Nodes.Find(CurrentGuid.ToString(), true);
                    if (nodes == null)  return TV.SelectedNode?.Checked == true;

                    if (nodes != null && nodes.Any())    return nodes?.First()?.Checked == true;
                }
                catch (Exception ex ) {       WebErrorLog.Instance.StartLog(ex); }
                return false;
            } 
        }
        /// <summary>
        /// The getter walks every root node depth-first and collects the Guids of checked nodes;
        /// the setter only checks nodes and never unchecks any.
        /// </summary>
        public List<Guid> SelectedGuids
        {
            get
            {
                var result = new List<Guid>();
                try
                {
                    foreach (TreeNode node in TV.Nodes)
                        result.AddRange(GetNodeGuids(node));
                }
                catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
                return result; }
            set => SetNodeChecked(value, true); 
        }

        public HallBusiness LastSelectedItem {get;private set;}

        /// <summary>
        /// An empty contextGuid returns before any field changes, so no load starts and the earlier
        /// tree stays.
        /// </summary>
        public void SetContextGuid(string contextGuid, EnSystem systemAccess, bool loadGuidEmpty = false)
        {
            try
            {
                if (string.IsNullOrEmpty(contextGuid)) return;
                _system = systemAccess;
                _contextGuid = contextGuid;
                // Not awaited here; the task is stored and awaited later by SelectedListAsync.
                _loadDataTask = LoadDataAsync(loadGuidEmpty);                
            }
            catch (Exception ex) {       WebErrorLog.Instance.StartLog(ex); }
        }
        
        public Task<List<HallBusiness>> SelectedListAsync()  => SetDataInListAsync(TV.Nodes);

        /// <summary>
        /// Node names hold Guid strings, so a non-Guid name makes Parse throw; the exception is
        /// logged and rethrown, and the SelectedGuids getter then returns what it had gathered so
        /// far.
        /// </summary>
        private List<Guid> GetNodeGuids(TreeNode node)
        {
            try
            {
                var result = new List<Guid>();
                if (node.Checked)
                    result.Add(Guid.Parse(node.Name));

                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode subNode in node.Nodes)
                        result.AddRange(GetNodeGuids(subNode));
                }
                return result;
            }
            catch (Exception ex) {       WebErrorLog.Instance.StartLog(ex); throw; }
        }

        /// <summary>
        /// With a null or empty parent this loads the root halls (no MasterGuid) into TV.Nodes;
        /// otherwise it loads that parent's children under its node, then recurses into each loaded
        /// item.
        /// </summary>
        private async Task LoadTvNodesAsync(Guid? parent,bool loadGuidEmpty)
        {
            try
            {
                if (_allGuid == null)
                    _allGuid = new List<Guid>();
                if ((parent ?? Guid.Empty) != Guid.Empty)
                {
                    // Children are fetched only if the parent record itself still exists; the
                    // result is also filtered again on MasterGuid.
                    var master =await HallBusiness.GetAsync(ContextGuid , parent.Value);
                    if(master != null)
                     _listData = (await HallBusiness.GetAllAsync(ContextGuid ,new HallFilter {MasterGuid = parent}))?.Where(q=> q.MasterGuid ==master.Guid);
                }
                else
                {
                    _listData = (await HallBusiness.GetAllAsync(ContextGuid, new HallFilter { IsLoadGuidEmpty= loadGuidEmpty}))?.Where(q => (q.MasterGuid ?? Guid.Empty) == Guid.Empty);
                }

                if (_listData == null || !_listData.Any())
                    return;

                // Sorting by Title fixes the order of sibling nodes.
                _listData=_listData.OrderBy(q => q.Title);
                foreach (var item in _listData)
                {
                    if ((parent ?? Guid.Empty) == Guid.Empty)
                    {
                        _allGuid.Add(item.Guid);
                        TV.Nodes.Add(item.Guid.ToString() , item.Title);
                    }
                    else
                    {
                        // The parent node already exists because each node is added before the
                        // recursion that loads its children.
                        TV.Nodes.Find(item.MasterGuid.ToString(), true).First().Nodes
                            .Add(item.Guid.ToString() , item.Title);
                        _allGuid.Add(item.Guid);
                    }
                    // Recursing after the Add builds the tree depth-first.
                    if (parent !=null || item.Guid != Guid.Empty)
                        await  LoadTvNodesAsync(item.Guid , false);
                    
                }
                    
            }
            catch (Exception ex) {       WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// Walks the tree depth-first and fetches a fresh record for each checked node; records
        /// that are no longer found are skipped.
        /// </summary>
        private async Task<List<HallBusiness>> SetDataInListAsync(TreeNodeCollection nodes)
        {
            var list_ = new List<HallBusiness>();
            try
            {
                // Waits for the initial load so nodes are not read while still being added.
                await _loadDataTask;
                foreach (TreeNode node in nodes)
                {
                    if (node.Checked)
                    {
                        var data = await  HallBusiness.GetAsync(ContextGuid, Guid.Parse(node.Name));
                        if (data != null) list_.Add(data);
                    }
                    list_.AddRange(await SetDataInListAsync(node.Nodes));
                }
            }
            catch (Exception ex) {       WebErrorLog.Instance.StartLog(ex); }
            return list_;
        }

        /// <summary>
        /// A null list counts as empty, so nothing changes; the matching order follows _allGuid,
        /// not items.
        /// </summary>
        private void SetNodeChecked(List<Guid> items , bool status)
        {
            try
            {
                if (items == null)
                    items = new List<Guid>();
                foreach (var node in _allGuid ?? new List<Guid>())
                {
                    if (items.Contains(node))
                        SetNodeChecked_(node, TV.Nodes, status);
                }
            }
            catch (Exception ex) {       WebErrorLog.Instance.StartLog(ex); }
        }
        /// <summary>
        /// Searches nodes depth-first for the node named by item, sets both the node and its
        /// _listData entry to status, and stops scanning that level once a match is found.
        /// </summary>
        private void SetNodeChecked_(Guid item, TreeNodeCollection nodes , bool status)
        {
            try
            {
                foreach (TreeNode node in nodes)
                {
                    if (item.ToString() == node.Name)
                    {
                        var data = _listData.FirstOrDefault(q => q.Guid == item);
                        if (data != null)
                            data.IsChecked = status;
                        // Setting Checked from code raises AfterCheck with TreeViewAction.Unknown,
                        // which TV_AfterCheck ignores, so this does not cascade.
                        if (node.Checked != status)
                            node.Checked = status;
                        return;
                    }
                    SetNodeChecked_(item, node.Nodes, status);
                }
            }
            catch (Exception ex) {       WebErrorLog.Instance.StartLog(ex); }
        }
         

        /// <summary>
        /// Clearing first keeps a reload from adding duplicate nodes next to the old ones.
        /// </summary>
        private async Task LoadDataAsync(bool loadGuidEmpty)
        {
            try
            {
                TV.Nodes.Clear();
                _tempList =await HallBusiness.GetAllAsync(ContextGuid);
                await LoadTvNodesAsync(null , loadGuidEmpty);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before anything is disposed, so a second call returns at once.
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

      

        /// <summary>
        /// Sets the parent from its children: all checked gives checked, none checked gives
        /// unchecked, and a mix also gives checked, e.g. 1 of 3 checked leaves the parent checked.
        /// </summary>
        private void UpdateParentState(TreeNode tn)
        {
            try
            {
                if (tn == null) return;
                int countChecked = 0;
                int countNotChecked = 0;

                var ie = tn.Nodes.GetEnumerator();
             
                while (ie.MoveNext())
                {
                    if (((TreeNode)ie.Current).Checked)
                        countChecked++;
                    else
                        countNotChecked++;
                }

                if (countChecked == tn.Nodes.Count && countNotChecked == 0)
                {
                    tn.Checked = true;
                }
                if (countNotChecked == tn.Nodes.Count && countChecked ==0)
                {
                    tn.Checked = false;
                }

                if (countNotChecked != 0 && countChecked !=0)
                {
                    tn.Checked = true;
                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }
        public UcHallTree()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the designer-created controls already exist.
            ControlUtilities.Transelate(this);
        }

        private void TV_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (TV.SelectedNode == null)    return;
                CurrentGuid = Guid.Parse(TV.SelectedNode.Name);
                // SingleOrDefault throws if two cached halls share a Guid; the catch logs it and
                // the event is then not raised.
                this.LastSelectedItem = _tempList?.SingleOrDefault(q => q.Guid == CurrentGuid);
                SelectedGroupChanged?.Invoke();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// Async void event handler: errors can't reach the caller, so they are logged, and the
        /// finally block always raises SelectedGroupChanged.
        /// </summary>
        private async void TV_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Changes made from code arrive as Unknown and are ignored; only user check
                // actions run the logic below.
                if (e.Action == TreeViewAction.Unknown)    return;
                if (!IsCheckBoxTree) return;

                CurrentGuid = Guid.Parse(e.Node.Name);
                var data = await HallBusiness.GetAsync(ContextGuid, CurrentGuid);
             
                if (data != null)
                {
                    if (e.Node.Parent != null)
                        UpdateParentState(e.Node.Parent);
                    // Only a root hall copies its check state onto its direct children;
                    // grandchildren are not changed here.
                    if((data?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        var dataChild = await HallBusiness.GetAllAsync(ContextGuid, new HallFilter { MasterGuid = data.Guid });
                        SetNodeChecked(dataChild.Select(q=>q.Guid).ToList() , e.Node.Checked);
                    }
                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
            finally
            {
                SelectedGroupChanged?.Invoke();
            }
        }
    }
}
