/*
 * Builds a folder tree from the box records returned by BoxTree.GetAll and reports which folder
 * the user picked. LoadData fills lstBox and rebuilds TV from the roots 1000, 1100 and 1200.
 * AddNodes walks down by ParentID through GetNodes, and it names each node with NodeName. Each
 * node's Name holds its ID, so SelectedNode parses it back and SelectedAction maps it onto an
 * ENSelectedNode range. Counter, shared between LoadData and SelectedAction, makes the first
 * SelectedAction read after a load return None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using PacketParser.Entities.Interfaces;
using PayamakDAL.Business;
using Serilog;

namespace PayamakUi.UC.Others
{
    public class UCBoxTree : System.Windows.Forms.UserControl, IHasContext
    {

        #region Define
        /// <summary>
        /// Each value is the lower bound of a 100-wide ID range tested in SelectedAction; None
        /// covers everything outside 1..1699.
        /// </summary>
        public enum ENSelectedNode
        {
            Inbox = 1000,
            OutBox = 1100,
            SendItems = 1200,
            Drafts = 1300,
            Templates = 1400,
            PhoneBoox = 1500,
            BlackList = 1600,
            None = 0
        }
        /// <summary>
        /// 0 at construction, set to 1 by LoadData and to 2 whenever SelectedAction returns None;
        /// only the value 1 changes SelectedAction's result.
        /// </summary>
        int Counter;
        public delegate void NodeSelectionChangedEventHandler();
        /// <summary>
        /// Raised after a click has set TV.SelectedNode, so handlers can read SelectedNode or
        /// SelectedAction straight away.
        /// </summary>
        public event NodeSelectionChangedEventHandler NodeSelectionChanged;
        List<BoxTree> lstBox = new List<BoxTree>();
        #endregion Define

        public UCBoxTree()
        {
            InitializeComponent();
        }

        #region Method

        /// <summary>
        /// Returns the IDs whose ParentID matches, in lstBox order, or null when lstBox is empty or
        /// has no such child; callers must treat null as "no children".
        /// </summary>
        public List<int> GetNodes(int ParentID)
        {
            try
            {
                if (((this.lstBox.Count == 0)))
                {
                    return null;
                }

                if (this.lstBox.FindAll(p => p.ParentID == ParentID).Any() == false)
                    return null;

                var lstID = new List<int>();
                for (int i = 0, loopTo = this.lstBox.Count; i < loopTo; i++)
                    if (this.lstBox[i].ParentID == ParentID)
                        lstID.Add((this.lstBox[i].ID));
                return lstID;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                return null;
            }
        }

       
        /// <summary>
        /// Returns "" when the ID is not in lstBox or the lookup throws; AddNodes relies on "" to
        /// skip creating a visible node.
        /// </summary>
        public string NodeName(int ID)
        {
            try
            {
                if (((this.lstBox.Count == 0)))
                {
                   // LoadData is started but not awaited, so the lookup below uses whatever lstBox
                   // holds at that moment.
                   _= LoadData();
                }

                var nName = this.lstBox.FirstOrDefault(p => p.ID == ID);
                if (nName is null)
                    return "";

                return nName.Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }


        public async Task LoadData()
        {
            try
            {
               // lstBox is replaced only after the await succeeds; if GetAll throws, the old list
               // and tree stay as they were.
               var lstBox_Result= await BoxTree.GetAll();
                lstBox = lstBox_Result;
                TV.Nodes.Clear();
                // Each root call recurses through all its descendants, so these three IDs decide
                // which branches appear at all.
                AddNodes(1000, null);
                AddNodes(1100, null);

                AddNodes(1200, null);
                // Makes the next SelectedAction read return None.
                Counter = 1;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        private void AddNodes(int ID, System.Windows.Forms.TreeNode Node)
        {
            try
            {
                var _node = new System.Windows.Forms.TreeNode(NodeName(ID));

                _node.Name = ID.ToString();
                _node.ForeColor = System.Drawing.Color.Blue;

                // Picks the icon by range, for example ID 1150 gets image 1 and ID 1450 gets image
                // 3; IDs of 0 or below also fall to image 3.
                if (ID > 0 & ID < 1100)
                {
                    _node.ImageIndex = 0;
                }
                else if (ID >= 1100 & ID < 1200)
                {
                    _node.ImageIndex = 1;
                }
                else if (ID >= 1200 & ID < 1300)
                {
                    _node.ImageIndex = 2;
                }
                else
                {
                    _node.ImageIndex = 3;
                }

                // A node with no name is not added, and _node becomes null, so its children are
                // added at the tree's top level instead of under it.
                if (!(_node.Text == ""))
                {
                    if (Node is null)
                    {
                        TV.Nodes.Add(_node);
                    }
                    else
                    {
                        Node.Nodes.Add(_node);
                    }
                }
                else
                    _node = null;

                var lstChilds = GetNodes(ID);
                if (lstChilds is null)
                    return;
                if (lstChilds.Any() == false)
                {
                    return;
                }

                // Recursion depth follows the ParentID chain.
                foreach (var _ID in lstChilds)
                    AddNodes(_ID, _node);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Reads back the ID that AddNodes stored in the node's Name; returns 0 with no nodes, no
        /// selection or a Name that fails to parse.
        /// </summary>
        public int SelectedNode
        {
            get
            {
                try
                {
                    if (TV.Nodes.Count == 0)
                        return 0;

                    if (TV.SelectedNode is null)
                        return 0;

                    return int.Parse(TV.SelectedNode.Name);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return 0;
                }
            }
        }
        public ENSelectedNode SelectedAction
        {
            get
            {
                try
                {
                    int iSel;
                    // After a load Counter is 1, so 3000 is used; it matches no range and falls
                    // through to None, which also sets Counter to 2 so later reads use the real
                    // selection.
                    if (this.Counter == 1)
                        iSel = 3000;
                    else
                        iSel = this.SelectedNode;
                    // For example, a selected ID of 1250 returns SendItems, while 0 or 1700 and
                    // above return None.
                    if (iSel > 0 & iSel < 1100)
                    {
                        return ENSelectedNode.Inbox;
                    }
                    else if (iSel >= 1100 & iSel < 1200)
                    {
                        return ENSelectedNode.OutBox;
                    }
                    else if (iSel >= 1200 & iSel < 1300)
                    {
                        return ENSelectedNode.SendItems;
                    }
                    else if (iSel >= 1300 & iSel < 1400)
                    {
                        return ENSelectedNode.Drafts;
                    }
                    else if (iSel >= 1400 & iSel < 1500)
                    {
                        return ENSelectedNode.Templates;
                    }
                    else if (iSel >= 1500 & iSel < 1600)
                    {
                        return ENSelectedNode.PhoneBoox;
                    }
                    else if (iSel >= 1600 & iSel < 1700)
                    {
                        return ENSelectedNode.BlackList;
                    }
                    Counter = 2;
                    return ENSelectedNode.None;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return ENSelectedNode.None;
                }
            }
        }
        #endregion Method

        #region Event

        private void TV_NodeMouseClick(System.Object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // NodeMouseClick fires for any mouse button; setting the selection here makes a
                // right-click select the node too, before listeners are told.
                TV.SelectedNode = e.Node;
                NodeSelectionChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        #endregion Event

        #region Context

        public string ContextGuid { get; set; }

        #endregion Context

        #region Designer

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// TV fills the control, lays out right-to-left and uses ImageList1 for both node and state
        /// images; NodeMouseClick is its only wired event.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UCBoxTree));
            ImageList1 = new System.Windows.Forms.ImageList(components);
            TV = new System.Windows.Forms.TreeView();
            SuspendLayout();
            // 
            // ImageList1
            // 
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TV
            // 
            this.TV.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.TV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TV.FullRowSelect = true;
            this.TV.ImageIndex = 0;
            this.TV.ImageList = this.ImageList1;
            this.TV.ImeMode = System.Windows.Forms.ImeMode.HangulFull;
            this.TV.ItemHeight = 35;
            this.TV.Location = new System.Drawing.Point(0, 0);
            this.TV.Name = "TV";
            this.TV.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TV.RightToLeftLayout = true;
            this.TV.SelectedImageIndex = 0;
            this.TV.Size = new System.Drawing.Size(244, 328);
            this.TV.StateImageList = this.ImageList1;
            this.TV.TabIndex = 0;
            this.TV.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TV_NodeMouseClick);
            // 
            // UCBoxTree
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(TV);
            Name = "UCBoxTree";
            Size = new System.Drawing.Size(244, 328);
            ResumeLayout(false);
        }

        internal System.Windows.Forms.ImageList ImageList1;
        internal System.Windows.Forms.TreeView TV;

        #endregion Designer

    }
}
