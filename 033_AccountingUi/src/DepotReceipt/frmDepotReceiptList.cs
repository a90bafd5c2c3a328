/*
 * Shows the depot receipts that match a filter in a grid sorted by date. In select mode a tick
 * column and an OK button appear. OK fetches each ticked receipt in full and collects all their
 * detail lines into SelectedList, then closes with OK. Load and OK both log any failure and change
 * nothing visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business.Accounting.DepotReceipt;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Filters;

namespace AccountingUi.DepotReceipt
{
    /// <summary>
    /// The depot receipts (or remittances) the filter finds: number, date and description. In
    /// select mode the user ticks receipts and OK hands back their lines in SelectedList.
    /// </summary>
    public class frmDepotReceiptList : CacheBaseForm
    {
        private readonly DepotReceiptFilter _filter;
        private readonly bool _selectMode;
        private readonly DataGridView dgList;
        private readonly DataGridViewCheckBoxColumn dgSelect;
        private readonly Button btnOk;

        public List<DepotReceiptDetailBusiness> SelectedList { get; private set; }

        public frmDepotReceiptList(string contextGuid, DepotReceiptFilter filter, bool selectMode) : base(contextGuid)
        {
            // A null filter is replaced by an empty one, so the fetch in Load always gets a
            // filter.
            _filter = filter ?? new DepotReceiptFilter();
            _selectMode = selectMode;
            dgList = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes,
            };
            // The tick column exists in both modes but is shown only in select mode. btnOk_Click
            // finds it by its Index.
            dgSelect = new DataGridViewCheckBoxColumn { HeaderText = "", Visible = selectMode, FillWeight = 20 };
            dgList.Columns.Add(dgSelect);
            // AutoGenerateColumns is off, so only the tick column and the columns added here
            // appear, each bound by property name.
            AddColumn(nameof(DepotReceiptReportBusiness.Id2), "شماره");
            AddColumn(nameof(DepotReceiptReportBusiness.DateSh), "تاریخ");
            AddColumn(nameof(DepotReceiptReportBusiness.Description), "شرح");
            btnOk = new Button { Dock = DockStyle.Bottom, Text = PacketParser.Utilities.GetTranslate("تایید"), Visible = selectMode };
            btnOk.Click += btnOk_Click;
            ClientSize = new System.Drawing.Size(800, 500);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = PacketParser.Utilities.GetTranslate("لیست رسید و حواله انبار");
            Controls.Add(dgList);
            Controls.Add(btnOk);
            Load += frmDepotReceiptList_Load;
        }

        private void AddColumn(string property, string header)
        {
            dgList.Columns.Add(new DataGridViewTextBoxColumn
            {
                DataPropertyName = property,
                HeaderText = PacketParser.Utilities.GetTranslate(header),
                ReadOnly = true,
            });
        }

        private async void frmDepotReceiptList_Load(object sender, EventArgs e)
        {
            try
            {
                // A null result leaves the grid without rows. Otherwise the rows are sorted by
                // DateM, oldest first.
                dgList.DataSource = (await DepotReceiptBusiness.GetAllAsync(ContextGuid, _filter, Token))?
                    .OrderBy(p => p.DateM).ToSortableBindingList();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_selectMode) return;
                // Commits a tick that is still being edited, so the last clicked box is counted.
                dgList.EndEdit();
                var list = new List<DepotReceiptDetailBusiness>();
                foreach (DataGridViewRow row in dgList.Rows)
                {
                    // "is not true" skips both unticked cells and cells never touched, whose Value
                    // is null.
                    if (row.Cells[dgSelect.Index].Value is not true ||
                        row.DataBoundItem is not DepotReceiptReportBusiness item) continue;
                    // Receipts are fetched one at a time, so OK waits one round trip per ticked
                    // row. Their lines are appended in grid order.
                    var receipt = await DepotReceiptBusiness.GetAsync(ContextGuid, item.Guid, Token);
                    if (receipt?.DetailList != null) list.AddRange(receipt.DetailList);
                }

                // With nothing ticked this is an empty list, and the dialog still closes with OK.
                SelectedList = list;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On failure SelectedList and DialogResult keep their old values and the form
                // stays open.
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
