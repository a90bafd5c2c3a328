/*
 * Shows a context's visitor areas as a right-to-left TreeView and keeps two values in step with
 * it: the selected area Guid and the list of ticked area Guids. Each node's Tag holds its area's
 * Guid, set by AddChildren, so the events, setters and lookups all cast Tag back to Guid.
 * SetContextGuid reads the areas, rebuilds the tree recursively from the ParentGuid links, and
 * then reapplies the stored selection and ticks to the new nodes. Nodes flattens the tree for
 * those lookups.
 */
using EntityCache.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Visit_Tour
{
    /// <summary>
    /// The visitors' areas (routes) as a tree, parents above their children: the route box UCMasir shows it. The chosen
    /// node is CurrentAreaGuid/CurrentArea; with IsCheckBoxTree the ticked nodes are SelectedGuids.
    /// </summary>
    public class UcArea : UserControl
    {
        private readonly TreeView treeArea = new TreeView { Dock = DockStyle.Fill, HideSelection = false, RightToLeftLayout = true, RightToLeft = RightToLeft.Yes };
        private Guid _currentAreaGuid;
        private List<Guid> _selectedGuids = new List<Guid>();

        public UcArea()
        {
            Controls.Add(treeArea);
            // Selecting a node records its Guid. This also runs when CurrentAreaGuid sets
            // SelectedNode in code.
            treeArea.AfterSelect += (s, e) => _currentAreaGuid = (Guid)e.Node.Tag;
            // Each tick or untick rebuilds the whole list from every ticked node, in tree order,
            // not just from the node that changed.
            treeArea.AfterCheck += (s, e) => _selectedGuids = Nodes(treeArea.Nodes).Where(q => q.Checked).Select(q => (Guid)q.Tag).ToList();
        }

        public string ContextGuid { get; private set; }

        public bool IsCheckBoxTree
        {
            get => treeArea.CheckBoxes;
            set => treeArea.CheckBoxes = value;
        }

        public Guid CurrentAreaGuid
        {
            get => _currentAreaGuid;
            set
            {
                _currentAreaGuid = value;
                // FirstOrDefault gives null when no node carries the Guid, for example before the
                // first load, and then no node is selected.
                treeArea.SelectedNode = Nodes(treeArea.Nodes).FirstOrDefault(q => (Guid)q.Tag == value);
            }
        }

        /// <summary>
        /// Empty string when no node is selected.
        /// </summary>
        public string CurrentArea => treeArea.SelectedNode?.Text ?? "";

        public List<Guid> SelectedGuids
        {
            get => _selectedGuids;
            set
            {
                // A null list is stored as an empty one, so the getter does not hand back null.
                _selectedGuids = value ?? new List<Guid>();
                foreach (var node in Nodes(treeArea.Nodes))
                    node.Checked = _selectedGuids.Contains((Guid)node.Tag);
            }
        }

        /// <summary>Reads the active areas of the context and lays them out as the tree.</summary>
        public async void SetContextGuid(string contextGuid)
        {
            try
            {
                ContextGuid = contextGuid;
                // A null result counts as no areas, which leaves the tree empty.
                var areas = (await VisitorAreaBusiness.GetAllAsync(contextGuid, true))?.ToList() ?? new List<VisitorAreaBusiness>();
                // The read is awaited, so the control may have closed before it returns; in that
                // case nothing is touched.
                if (IsDisposed)
                    return;
                // Both values are set aside because Clear drops the old nodes. Setting them back
                // afterwards maps them onto the new nodes by Guid.
                var current = _currentAreaGuid;
                var selected = _selectedGuids;
                treeArea.Nodes.Clear();
                AddChildren(treeArea.Nodes, areas, null);
                CurrentAreaGuid = current;
                SelectedGuids = selected;
                treeArea.ExpandAll();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private static void AddChildren(TreeNodeCollection nodes, List<VisitorAreaBusiness> areas, Guid? parentGuid)
        {
            // A ParentGuid of null and one of Guid.Empty both count as top level, and siblings are
            // ordered by Code. An area whose parent is not in the list is never added.
            foreach (var area in areas.Where(q => (q.ParentGuid ?? Guid.Empty) == (parentGuid ?? Guid.Empty)).OrderBy(q => q.Code))
            {
                var node = nodes.Add(area.Name);
                node.Tag = area.Guid;
                AddChildren(node.Nodes, areas, area.Guid);
            }
        }

        /// <summary>
        /// Walks depth-first, each parent before its children: for example A, then A's children,
        /// then B.
        /// </summary>
        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
            => nodes.Cast<TreeNode>().SelectMany(q => new[] { q }.Concat(Nodes(q.Nodes)));
    }
}
