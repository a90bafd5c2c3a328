/*
 * Lists the stored ports of one EnPortType in a read-only grid where only one row can be selected,
 * and lets the user pick one. The constructor builds the grid and buttons, then fills the rows
 * through LoadPorts. Double-click, OK and Enter all go through Choose, which copies the selected
 * row's port into Port and closes with OK. Callers should read Port only after an OK result, since
 * after Cancel it keeps its default of 0.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace FormCustom.PortStore
{
    /// <summary>
    /// راهنمای پورت ها: the known ports of one type (PortStoreModel); the chosen row's port is handed
    /// back in Port when the form closes with OK.
    /// </summary>
    public class frmPortStore : Form, IHasContext
    {
        public string ContextGuid { private set; get; }
        public int Port { private set; get; }
        public EnPortType Type { private set; get; }

        private readonly DataGridView dgv = new DataGridView();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        public frmPortStore(string contextGuid, EnPortType type, Font font)
        {
            ContextGuid = contextGuid;
            Type = type;
            Text = "راهنمای پورت ها";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(420, 320);
            if (font != null) Font = font;

            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.MultiSelect = false;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgv.Columns.Add("Name", "نام");
            dgv.Columns.Add("Port", "پورت");
            // RowIndex is -1 for the header row, so double-clicking a column header does not
            // choose anything.
            dgv.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Choose(); };

            var pnl = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            btnOk.Text = "تایید";
            btnCancel.Text = "انصراف";
            btnOk.Click += (s, e) => Choose();
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            pnl.Controls.Add(btnOk);
            pnl.Controls.Add(btnCancel);
            Controls.Add(dgv);
            Controls.Add(pnl);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            // Rows are loaded before the form is shown. If PortStoreModel throws, the error is
            // logged and the grid stays empty or partly filled.
            LoadPorts();
        }

        private void LoadPorts()
        {
            try
            {
                foreach (var item in PortStoreModel.GetAll().Where(q => q.Type == Type))
                    dgv.Rows.Add(item.Name, item.Port);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The selected row's port; nothing happens while no row is selected.</summary>
        private void Choose()
        {
            if (dgv.CurrentRow == null || dgv.CurrentRow.Index < 0) return;
            // The Port cell holds the value that LoadPorts added, converted back to int.
            Port = Convert.ToInt32(dgv.CurrentRow.Cells["Port"].Value);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, so the returned task is already complete. It
        /// only wraps the modal result for callers that await.
        /// </summary>
        public Task<DialogResult> ShowAsync(IWin32Window owner)
            => Task.FromResult(ShowDialog(owner));
    }
}
