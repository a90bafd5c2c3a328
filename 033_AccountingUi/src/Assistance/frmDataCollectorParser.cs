/*
 * Builds a dialog in code: a text box, a depot combo box, a file button and OK/Cancel. The depot
 * list loads asynchronously on Load, so the window can appear before the combo is filled. OK
 * checks that text and a depot are both present, copies them into Data and FirstDepotGuid, and
 * closes with OK. The caller should read those two properties only after that result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Assistance
{
    /// <summary>
    /// Receiving a data collector's (barcode terminal's) scan: its text is pasted or read from the
    /// file it exported, and the depot it was taken in is chosen; OK gives Data and FirstDepotGuid
    /// to the window that parses them (AccountingDal DataCollectorDataParser).
    /// </summary>
    public class frmDataCollectorParser : CacheBaseForm
    {
        private readonly TextBox _txtData = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };
        /// <summary>
        /// DropDownList forbids free text, so SelectedValue can only be a listed depot's Guid.
        /// </summary>
        private readonly ComboBox _cmbDepot = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };

        public IMenuAccess Access { get; }
        public Document AsType { get; }
        /// <summary>
        /// Set only on a valid OK; after Cancel, Data and FirstDepotGuid keep their default values.
        /// </summary>
        public string Data { get; private set; }
        public Guid FirstDepotGuid { get; private set; }

        public frmDataCollectorParser(string contextGuid, IMenuAccess access, Document asType) : base(contextGuid)
        {
            Access = access;
            AsType = asType;
            Text = PacketParser.Utilities.GetTranslate("دریافت اطلاعات از دیتا کالکتور");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(520, 460);
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var btnFile = new Button { Text = PacketParser.Utilities.GetTranslate("خواندن از فایل"), AutoSize = true };
            btnFile.Click += (s, e) =>
            {
                using var dlg = new OpenFileDialog { Filter = "Text|*.txt;*.csv;*.dat|*.*|*.*" };
                // File contents replace any text already pasted.
                if (dlg.ShowDialog(this) == DialogResult.OK) _txtData.Text = System.IO.File.ReadAllText(dlg.FileName);
            };
            // The flow runs right to left, so the label, combo and button read from the right
            // edge.
            top.Controls.AddRange(new Control[] { new Label { Text = PacketParser.Utilities.GetTranslate("انبار :"), AutoSize = true }, _cmbDepot, btnFile });
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), AutoSize = true };
            // Its DialogResult closes the modal dialog without a handler, and CancelButton below
            // also maps Escape to it.
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), AutoSize = true, DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                // SelectedValue is a Guid only when a depot is selected; before the load finishes
                // or with an empty list the message is shown instead.
                if (string.IsNullOrWhiteSpace(_txtData.Text) || !(_cmbDepot.SelectedValue is Guid depot))
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("اطلاعات و انبار را وارد نمائید"), Text);
                    return;
                }
                Data = _txtData.Text;
                FirstDepotGuid = depot;
                DialogResult = DialogResult.OK;
                Close();
            };
            bottom.Controls.AddRange(new Control[] { ok, cancel });
            // The Fill text box is added first, so the Top and Bottom panels keep their strips.
            Controls.Add(_txtData);
            Controls.Add(top);
            Controls.Add(bottom);
            CancelButton = cancel;
            Load += async (s, e) =>
            {
                try
                {
                    var depots = (await DepotBusiness.GetAllAsync(ContextGuid, system, status: true))?.ToList();
                    // DisplayMember and ValueMember are set before DataSource, so the first
                    // binding already uses Name and Guid.
                    _cmbDepot.DisplayMember = nameof(DepotBusiness.Name);
                    _cmbDepot.ValueMember = nameof(DepotBusiness.Guid);
                    _cmbDepot.DataSource = depots;
                }
                catch (Exception ex)
                {
                    // Only logged; the combo stays empty and OK keeps showing the message.
                    Log.Error(ex, "");
                }
            };
        }
    }
}
