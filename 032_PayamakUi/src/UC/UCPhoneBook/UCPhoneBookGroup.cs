/*
 * Shows phone book groups as a tree and lets the user add, rename and delete them. LoadDataAsync
 * fetches the flat group list, keeps it in lstPhoneBookGroup and rebuilds the tree on the UI
 * thread, nesting each group under its ParentID through addNodeAsync. ModifiedID holds the shared
 * editing state: -1 is idle, 0 means a new group is being entered, and a positive value is the
 * group being renamed. Its setter switches which buttons and the name box are enabled. Save and
 * delete replace TokenSave and start a reload with the new token, so a later action cancels an
 * earlier pending reload.
 */
using PacketParser;
using PayamakDAL.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;

namespace PayamakUi.UC.UCPhoneBook
{
    public partial class UCPhoneBookGroup
    {


        public UCPhoneBookGroup(string contextGuid_)
        {
            // The value is stored before the designer code runs.
            ContextGuid = contextGuid_;
            InitializeComponent();
        }
        public UCPhoneBookGroup()
        {
            InitializeComponent();
        }
        public event CheckChangedEventHandler CheckChanged;
        public delegate void CheckChangedEventHandler();
        /// <summary>
        /// Enters add mode. ModifiedID 0 enables the name box and Save, and BTNSave_Click reads 0
        /// as a request to create a new top-level group.
        /// </summary>
        private void BTNAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The enabled and visible checks make the handler a no-op when the button is
                // inactive.
                if (BTNAdd.Enabled == false)
                {
                    return;
                }
                if (BTNAdd.Visible == false)
                {
                    return;
                }

                ModifiedID = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }



        /// <summary>
        /// Reports the number of groups from the last successful load, including nested ones, not
        /// the number of visible tree nodes.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (lstPhoneBookGroup is null)
                {
                    return 0 ;
                }
                return lstPhoneBookGroup.Count;
            }
        }

        /// <summary>
        /// Toggles the tree's check boxes, which Checked_Groups reads.
        /// </summary>
        public bool MultiSelect
        {
            set
            {
                try
                {
                    TV.CheckBoxes = value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                }
            }
            get
            {
                try
                {
                    return TV.CheckBoxes;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
            }
        }

        /// <summary>
        /// Holds the flat list from the last successful GetAllAsync. A failed load leaves the
        /// previous list and tree in place.
        /// </summary>
        List<PhonBookGroup> lstPhoneBookGroup = new List<PhonBookGroup>();
        public delegate void DeleteEventHandler();

        public event DeleteEventHandler Delete;
        /// <summary>
        /// Starts at -1, so the control begins idle with Save and the name box disabled, as the
        /// designer also sets for Save.
        /// </summary>
        private short _ModifiedID = -1;

        public short ModifiedID
        {
            get
            {
                try
                {
                    return _ModifiedID;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return 0;
                }
            }

            set
            {
                try
                {
                    // A negative value means idle: Add and Edit are offered. Zero or a positive
                    // value means an entry is in progress: only the name box and Save are active.
                    if (value < 0d)
                    {
                        TXTName.Enabled = false;
                        BTNSave.Enabled = false;
                        BTNEdite.Enabled = true;
                        BTNAdd.Enabled = true;
                    }
                    else
                    {
                        TXTName.Enabled = true;
                        BTNSave.Enabled = true;
                        BTNEdite.Enabled = false;
                        BTNAdd.Enabled = false;
                    }

                    _ModifiedID = value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Enters rename mode for the selected group. It copies the node text into the name box and
        /// sets ModifiedID to that group's ID.
        /// </summary>
        private void BTNEdite_Click(object sender, EventArgs e)
        {
            try
            {
                if (BTNEdite.Enabled == false)
                {
                    return;
                }
                if (BTNEdite.Visible == false)
                {
                    return;
                }

                // Zero covers both no selection and a node name that is not a number, so
                // TV.SelectedNode below is a real node.
                if (SelectedID <= 0d)
                {
                    return;
                }

                TXTName.Text = TV.SelectedNode.Text;

                ModifiedID = SelectedID;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reads the ID back from the node's Name, which addNodeAsync sets to the group ID. A
        /// non-numeric name makes short.Parse throw, and the catch returns 0.
        /// </summary>
        public short SelectedID
        {
            get
            {
                try
                {
                    if (TV.SelectedNode is null)
                    {
                        return 0;
                    }
                    return short.Parse(TV.SelectedNode.Name);
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    return 0;
                }
            }

            set
            {
                try
                {
                    // Searches every level for a node whose Name equals the ID. With no match,
                    // FirstOrDefault gives null and the selection is cleared.
                    TV.SelectedNode = TV.Nodes.Find(value.ToString(), true).FirstOrDefault();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                }
            }
        }


        /// <summary>
        /// TokenSave is replaced on every save or delete; its token governs both the save and the
        /// reload that follows. TokenSource is passed only to the GetAllAsync query in
        /// LoadDataAsync.
        /// </summary>
        CancellationTokenSource TokenSave = new CancellationTokenSource();
        CancellationTokenSource TokenSource = new CancellationTokenSource();
        /// <summary>
        /// Commits the name box. ModifiedID 0 builds a new group with ParentID 0, making it a root
        /// node; a positive value reloads that group and overwrites its Name.
        /// </summary>
        private async void BTNSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (BTNSave.Visible == false)
                {
                    return;
                }
                if (BTNSave.Enabled == false)
                {
                    return;
                }

                if (ModifiedID < 0)
                {
                    return;
                }

                PhonBookGroup xarr;
                if (ModifiedID == 0)
                {
                    xarr = new PhonBookGroup();
                    xarr.ParentID = 0;
                }
                else
                {
                    xarr = await PhonBookGroup.GetAsync((int)ModifiedID);
                }

                xarr.Name = TXTName.Text.FixString().Trim();

                // Cancelling the previous source stops any reload started by an earlier save or
                // delete, so only the newest reload repaints the tree.
                TokenSave?.Cancel();
                TokenSave = new CancellationTokenSource();
                var token = TokenSave.Token;
                await xarr.SaveAsync(token);
                // Returning to -1 after the save re-enables Add and Edit before the tree
                // refreshes.
                ModifiedID = -1;
                // The reload runs in the background without being awaited. LoadDataAsync itself
                // marshals the tree update back through BeginInvoke.
                _ = Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// Raises CheckChanged on every check box change, with no details of which node changed.
        /// </summary>
        private void TV_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                this.CheckChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// Selecting any node resets ModifiedID to -1, so changing selection abandons an add or
        /// rename in progress.
        /// </summary>
        private void TV_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                ModifiedID = -1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        private async void BTNDelete_Click(object sender, EventArgs e)
        {
            // `line` records how far the handler got, so the logged error shows which step failed.
            int line = 0;
            try
            {
                if (!BTNDelete.Enabled)
                {
                    return;
                }
                if (!BTNDelete.Visible)
                {
                    return;
                }
                line = 1;
                // While an add or rename is in progress, this button acts as cancel: it returns to
                // idle without deleting anything.
                if (ModifiedID >= 0)
                {
                    line = 2;
                    ModifiedID = -1;
                    return;
                }

                line = 3;
                int count = 0;
                line = 4;
                string str = TV.SelectedNode.Text;
                line = 5;
                if (SelectedID > 0)
                {
                    line = 6;
                    count = await PayamakDAL.Business.PhoneBook.CountNumbersGroupAsync(SelectedID);
                    line = 7;
                    // The prompt shows the group name and its number count, e.g. a group with 12
                    // numbers shows 12. The default button is No (Button2).
                    if (MessageBox.Show("مایل به حذف گروه " + str + " با تعداد " + count.ToString() + " شماره موجود در این گروه هستید ؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        line = 8;
                        var phbg = await PhonBookGroup.GetAsync(SelectedID);
                        line = 9;
                        // The group is first saved with ST set to false. Then DeleteGroupsAsync is
                        // called for the same ID with the same token.
                        phbg.ST = false;
                        line = 10;
                        TokenSave?.Cancel();
                        TokenSave = new CancellationTokenSource();
                        var token = TokenSave.Token;
                        await phbg.SaveAsync(token);

                        line = 11;
                        await PayamakDAL.Business.PhoneBook.DeleteGroupsAsync(SelectedID, token);
                        line = 12;
                        _ = Task.Run(() => LoadDataAsync(token));

                        line = 13;

                        // Delete is raised once the reload has been started, not after it
                        // finishes.
                        Delete?.Invoke();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Error in Line {line}");
            }
        }

        /// <summary>
        /// Disposal and cancellation are checked before and after each await, because the fetch is
        /// slow and the control may close or a newer save may supersede this load meanwhile.
        /// </summary>
        public async Task LoadDataAsync(CancellationToken token = default)
        {
            try
            {
                if (this.IsDisposed || token.IsCancellationRequested) return;

                var R = await PayamakDAL.Business.PhonBookGroup.GetAllAsync(TokenSource.Token);
                if (this.IsDisposed || token.IsCancellationRequested) return;

                if (!R.HasError)
                {
                    lstPhoneBookGroup = R.value;
                    // BeginInvoke needs a window handle, so the loop polls every 100 ms until the
                    // handle exists, the control is disposed, or the token is cancelled.
                    while (!this.IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (token.IsCancellationRequested) return;
                    }

                    if (this.IsDisposed || token.IsCancellationRequested) return;

                    this.BeginInvoke(new Func<Task>(async () =>
                    {
                        try
                        {
                            if (this.IsDisposed || token.IsCancellationRequested) return;
                            // Clears the tree and adds only groups with ParentID 0; addNodeAsync
                            // then attaches their descendants. Because this runs on the UI thread,
                            // the awaits inside resume there and may touch TV.
                            TV.Nodes.Clear();
                            for (int i = 0; i <= lstPhoneBookGroup.Count - 1; i++)
                            {
                                if (lstPhoneBookGroup[i].ParentID == 0)
                                {
                                    await addNodeAsync(lstPhoneBookGroup[i].ID, null);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Fetches the group by ID, adds it under `node` (or as a root when null), then recurses
        /// for each list entry whose ParentID equals this ID. For example, for groups 1 (parent 0),
        /// 2 (parent 1) and 3 (parent 0), roots 1 and 3 are added and 2 goes under 1.
        /// </summary>
        private async Task addNodeAsync(short ID, TreeNode node)
        {
            try
            {
                if (lstPhoneBookGroup.Count == 0)
                {
                    return;
                }

                var N = new TreeNode();
                var g = await PayamakDAL.Business.PhonBookGroup.GetAsync(ID);
                // The node Name carries the numeric ID, which SelectedID parses and the SelectedID
                // setter searches by.
                N.Name = g.ID.ToString();
                N.Text = g.Name;
                if (node is null)
                {
                    TV.Nodes.Add(N);
                }
                else
                {
                    node.Nodes.Add(N);
                }

                if (lstPhoneBookGroup.FirstOrDefault(p => p.ParentID == ID) != null)
                {
                    for (int i = 0, loopTo = lstPhoneBookGroup.Count; i < loopTo; i++)
                        if (lstPhoneBookGroup[i].ParentID == ID)
                            await addNodeAsync(lstPhoneBookGroup[i].ID, N);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Returns the Names (group IDs) of checked root nodes only. Checked child nodes are not
        /// inspected, so checking roots 1 and 3 gives ["1","3"].
        /// </summary>
        public List<string> Checked_Groups
        {
            get
            {
                var lst = new List<string>();
                try
                {
                    foreach (TreeNode T in TV.Nodes)
                    {
                        if (T.Checked)
                        {
                            lst.Add(T.Name);
                        }
                    }
                }

                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }


                return lst;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of checked node Names in this subtree, parent before
        /// children. For node 1 checked with children 2 (unchecked) and 3 (checked), the result is
        /// "1,3"; with 1 unchecked, it is "3".
        /// </summary>
        private string SubNodes(TreeNode node)
        {
            try
            {
                string outp = "";
                if (node is null)
                {
                    return "";
                }

                if (node.Checked)
                {
                    outp = node.Name;
                }

                foreach (TreeNode T in node.Nodes)
                {
                    string p = SubNodes(T);
                    if (!string.IsNullOrEmpty(p))
                    {
                        // Commas go only between non-empty parts, so unchecked branches add no
                        // stray separators.
                        if (string.IsNullOrEmpty(outp))
                        {
                            outp = p;
                        }
                        else
                        {
                            outp += "," + p;
                        }
                    }
                }

                return outp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }

        /// <summary>
        /// ContextGuid property
        /// </summary>
        public string ContextGuid { get; set; }
    }
}
