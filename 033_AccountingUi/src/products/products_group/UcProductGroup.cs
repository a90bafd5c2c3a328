/*
 * Keeps its own state apart from the tree: _groups maps Guids to the loaded groups, _checked holds
 * the ticked Guids and _currentGroupGuid holds the current one. After every Fill, the tree's nodes
 * are made to match this state again, so ticks and the current group can be set before the groups
 * load. Code that sets ticks raises _settingChecks so that Tree_AfterCheck ignores those changes.
 * Only a user's tick spreads to the subtree and fires CheckedChange. Each SetContextGuid or Init
 * cancels the SetContextGuid load before it, so only the latest request fills the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.products_group
{
    /// <summary>
    /// The product groups as a tree (each group under its parent). With IsCheckBoxTree the groups can be ticked:
    /// ticking a group ticks the groups under it too, and CheckedChange reports the groups the user's tick changed.
    /// SelectedGroupChanged is raised when the current group changes. SetContextGuid loads the groups of a context;
    /// Init shows a given list.
    /// </summary>
    public class UcProductGroup : UserControl
    {
        private readonly TreeView _tree;
        /// <summary>
        /// Ticked Guids. They are kept even for groups not in the tree, so ticks survive a reload.
        /// </summary>
        private readonly HashSet<Guid> _checked = new HashSet<Guid>();
        /// <summary>
        /// Loaded groups by Guid, refilled on every Fill; LastSelectedGroup reads from it.
        /// </summary>
        private readonly Dictionary<Guid, PrdGroupBusiness> _groups = new Dictionary<Guid, PrdGroupBusiness>();
        /// <summary>
        /// Token of the SetContextGuid load in progress. A newer SetContextGuid or Init cancels it,
        /// so a slower, older read is dropped.
        /// </summary>
        private CancellationTokenSource _loadToken;
        /// <summary>
        /// True while code sets Checked itself, so Tree_AfterCheck does not take those changes for
        /// the user's.
        /// </summary>
        private bool _settingChecks;
        private Guid _currentGroupGuid;

        public event Action SelectedGroupChanged;

        /// <summary>
        /// Receives the Guids whose tick state changed and the new state. It is awaited inside the
        /// AfterCheck handler.
        /// </summary>
        public event Func<List<Guid>, bool, Task> CheckedChange;

        public UcProductGroup()
        {
            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, RightToLeft = RightToLeft.Yes, RightToLeftLayout = true };
            _tree.AfterSelect += Tree_AfterSelect;
            _tree.AfterCheck += Tree_AfterCheck;
            Controls.Add(_tree);
        }

        public string ContextGuid { get; private set; }

        [DefaultValue(false)]
        public bool IsCheckBoxTree
        {
            get => _tree.CheckBoxes;
            set => _tree.CheckBoxes = value;
        }

        /// <summary>The current (selected) group; setting it selects that group's node.</summary>
        public Guid CurrentGroupGuid
        {
            get => _currentGroupGuid;
            set
            {
                // The Guid is kept even when no node has it yet, and Fill selects it later.
                // Selecting a node raises AfterSelect, which stores the Guid again and fires
                // SelectedGroupChanged.
                _currentGroupGuid = value;
                var node = FindNode(value);
                if (node != null && _tree.SelectedNode != node)
                    _tree.SelectedNode = node;
            }
        }

        /// <summary>The current group, or null when none is selected.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrdGroupBusiness LastSelectedGroup => _groups.TryGetValue(_currentGroupGuid, out var g) ? g : null;

        /// <summary>Whether the current group is ticked.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsChecked => _checked.Contains(_currentGroupGuid);

        /// <summary>The ticked groups (with no check boxes, the current group); setting it ticks exactly these.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Guid> SelectedGroupGuids
        {
            // Without check boxes, the current group alone counts as selected, or none when it is
            // Guid.Empty.
            get => IsCheckBoxTree ? _checked.ToList() : (_currentGroupGuid == Guid.Empty ? new List<Guid>() : new List<Guid> { _currentGroupGuid });
            set
            {
                _checked.Clear();
                foreach (var guid in value ?? new List<Guid>())
                    _checked.Add(guid);
                ApplyChecks();
            }
        }

        /// <summary>Loads the active groups of the context and ticks checkedGroupGuids (when given).</summary>
        public async void SetContextGuid(string contextGuid, EnSystem system = default, List<Guid> checkedGroupGuids = null)
        {
            ContextGuid = contextGuid;
            // Ticks are stored before the load, so Fill shows them on the new nodes.
            if (checkedGroupGuids != null)
                SelectedGroupGuids = checkedGroupGuids;
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource();
            var token = _loadToken.Token;
            try
            {
                var groups = await PrdGroupBusiness.GetAllAsync(contextGuid, new ProductGroupFilter { System = system, Status = true }, token);
                // A cancelled load, or a disposed control, keeps the current tree.
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                Fill(groups);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Shows the given groups.</summary>
        public void Init(string contextGuid, IEnumerable<PrdGroupBusiness> groups, CancellationToken token)
        {
            ContextGuid = contextGuid;
            _loadToken?.Cancel();
            // Init cancels any SetContextGuid load, so that load's late result cannot replace the
            // given list.
            if (!token.IsCancellationRequested)
                Fill(groups);
        }

        /// <summary>Selects the group whose Guid is written in value; nothing happens when none has it.</summary>
        public void SelectNodeByValue(string value)
        {
            // Text that is not a Guid is ignored, and the current group stays as it was.
            if (Guid.TryParse(value, out var guid))
                CurrentGroupGuid = guid;
        }

        /// <summary>Ticks or unticks the groups without raising CheckedChange.</summary>
        public void SetNodeChecked(List<Guid> groupGuids, bool state)
        {
            foreach (var guid in groupGuids ?? new List<Guid>())
            {
                if (state)
                    _checked.Add(guid);
                else
                    _checked.Remove(guid);
            }
            ApplyChecks();
        }

        private void Fill(IEnumerable<PrdGroupBusiness> groups)
        {
            // Null entries are dropped, and for a repeated Guid only the first group is kept, so
            // ToDictionary below never meets a repeated key.
            var list = (groups ?? Enumerable.Empty<PrdGroupBusiness>()).Where(g => g != null).GroupBy(g => g.Guid).Select(g => g.First()).ToList();
            _groups.Clear();
            foreach (var g in list)
                _groups[g.Guid] = g;

            _tree.BeginUpdate();
            try
            {
                _tree.Nodes.Clear();
                // All nodes are created first, so a child can be attached to its parent whichever
                // of them comes first in the sort.
                var nodes = list.ToDictionary(g => g.Guid, g => new TreeNode(g.Name) { Tag = g.Guid, Name = g.Guid.ToString() });
                // Sorting by Code, then Name, gives the order of siblings under each parent and at
                // the root.
                foreach (var g in list.OrderBy(g => g.Code).ThenBy(g => g.Name))
                {
                    // A group whose parent is itself, or is not among the loaded groups, goes to
                    // the root. For example, a child of an inactive group goes there when only
                    // active groups were read.
                    if (g.ParentGuid is Guid parent && parent != g.Guid && nodes.TryGetValue(parent, out var parentNode))
                        parentNode.Nodes.Add(nodes[g.Guid]);
                    else
                        _tree.Nodes.Add(nodes[g.Guid]);
                }
            }
            finally
            {
                _tree.EndUpdate();
            }
            // Rebuilt nodes start unticked, so the stored ticks and the current group are applied
            // again.
            ApplyChecks();
            CurrentGroupGuid = _currentGroupGuid;
        }

        private void ApplyChecks()
        {
            _settingChecks = true;
            try
            {
                // Every node is set, so a node whose Guid is no longer in _checked is unticked
                // too.
                foreach (var node in AllNodes(_tree.Nodes))
                    node.Checked = node.Tag is Guid g && _checked.Contains(g);
            }
            finally
            {
                _settingChecks = false;
            }
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting nothing, or a node without a Guid tag, leaves no current group.
            _currentGroupGuid = e.Node?.Tag is Guid g ? g : Guid.Empty;
            SelectedGroupChanged?.Invoke();
        }

        private async void Tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Changes made by code, and nodes without a Guid tag, are ignored.
            if (_settingChecks || !(e.Node?.Tag is Guid))
                return;
            try
            {
                var state = e.Node.Checked;
                var changed = new List<Guid>();
                _settingChecks = true;
                try
                {
                    // Ticking P, whose children are C1 (already ticked) and C2, ticks all three
                    // but reports only P and C2. Only an Add or Remove that actually changes
                    // _checked is counted.
                    foreach (var node in new[] { e.Node }.Concat(AllNodes(e.Node.Nodes)))
                    {
                        node.Checked = state;
                        var guid = (Guid)node.Tag;
                        if (state ? _checked.Add(guid) : _checked.Remove(guid))
                            changed.Add(guid);
                    }
                }
                finally
                {
                    _settingChecks = false;
                }

                // CheckedChange is not raised when no tick really changed.
                if (changed.Any() && CheckedChange != null)
                    await CheckedChange(changed, state);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private TreeNode FindNode(Guid guid)
        {
            if (guid == Guid.Empty)
                return null;
            // Fill names each node with its Guid text, so a search through all levels finds it.
            var found = _tree.Nodes.Find(guid.ToString(), true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Walks depth first, yielding each node before its children.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cancelling keeps a load still running from filling a disposed control.
                _loadToken?.Cancel();
                _loadToken?.Dispose();
                _loadToken = null;
            }
            base.Dispose(disposing);
        }
    }
}
