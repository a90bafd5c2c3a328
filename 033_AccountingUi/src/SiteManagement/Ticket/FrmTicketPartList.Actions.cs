using AccountingUi.SiteManagement.Ticket.TicketPart;
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement.Ticket
{
    /// <summary>
    /// The part tree's reading and its insert, modify and delete: written from the handlers its designer wires.
    /// </summary>
    public partial class FrmTicketPartList
    {
        /// <summary>Reads the active parts and draws them, keeping the selection.</summary>
        private async void DrawTree()
        {
            try
            {
                var selected = CurrGuid;
                var all = (await TicketPartBusiness.GetAllAsync(ContextGuid, true))?.ToList() ?? [];
                // CreateTree hangs each part under one drawn before it: each part comes followed by its own parts.
                _ticketLists = [];
                void AddWithSubParts(TicketPartBusiness part)
                {
                    _ticketLists.Add(part);
                    foreach (var sub in all.Where(q => q.ParentGuid == part.Guid))
                        AddWithSubParts(sub);
                }
                foreach (var top in all.Where(q => all.All(p => p.Guid != q.ParentGuid)))
                    AddWithSubParts(top);
                _ticketListsForDisplay = _ticketLists;
                CreateTree(selected);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The path of the selected part, from it up to the root.</summary>
        private void SetLabels()
        {
            LblDesc.Text = NameUntilRoot;
        }

        /// <summary>A new part under the selected one.</summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            var part = new TicketPartBusiness(ContextGuid);
            if (CurrGuid != Guid.Empty)
                part.ParentGuid = CurrGuid;
            EditPart(part);
        }

        private void BtnModify_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode?.Tag is TicketPartBusiness part)
                EditPart(part);
        }

        private void EditPart(TicketPartBusiness part)
        {
            try
            {
                using var frm = new frmTicketPart(ContextGuid, part);
                if (frm.ShowDialog(this) == DialogResult.OK)
                    DrawTree();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>After a yes, the selected part is saved inactive (the tree shows only active parts).</summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeView1.SelectedNode?.Tag is not TicketPartBusiness part
                    || MessageBox.Show(this, "آیا از حذف \"" + part.Name + "\" اطمینان دارید؟", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                part.Status = false;
                var res = await part.SaveAsync(EnSystem.Accounting, 1, true);
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DrawTree();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
