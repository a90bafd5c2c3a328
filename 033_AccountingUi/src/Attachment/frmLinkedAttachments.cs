using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Attachment
{
    /// <summary>
    /// The documents linked to one document (پیوست های سند): for an invoice the receptions, payments and
    /// invoices joined to it (as the invoice holds them, saved or not), for a reception or payment the
    /// documents saved as linked to it; each with its type and the amount it covers, and their total.
    /// Written from its callers (FRM_Factor, frmOrderRemainManager), which pass one of the three.
    /// </summary>
    public class frmLinkedAttachments : AccountingBaseForm
    {
        private readonly OrderBusiness _order;
        private readonly ReceptionBusiness _reception;
        private readonly PardakhtBusiness _pardakht;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public IMenuAccess Access { get; }

        public frmLinkedAttachments(string contextGuid, IMenuAccess access, OrderBusiness order, ReceptionBusiness reception, PardakhtBusiness pardakht) : base(contextGuid)
        {
            Access = access;
            _order = order;
            _reception = reception;
            _pardakht = pardakht;
            DGrid = ListFormParts.NewGrid();
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(LBLSum);
            ListFormParts.SetLook(this, "پیوست های سند", 600, 400);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Load += async (s, e) => await LoadDataAsync();
        }

        private async Task<IEnumerable<TableRelationShipBusiness>> GetLinksAsync()
        {
            if (_order != null)
                return (await _order.GetLinkedSanadAsync(system))?.ChildList;
            if (_reception != null)
                return await TableRelationShipBusiness.GetAllRelatedSanadAsync(ContextGuid, _reception.Guid, Document.Reception);
            if (_pardakht != null)
                return await TableRelationShipBusiness.GetAllRelatedSanadAsync(ContextGuid, _pardakht.Guid, Document.Pardakht);
            return null;
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var rows = (await GetLinksAsync() ?? Enumerable.Empty<TableRelationShipBusiness>())
                    .Where(q => q != null)
                    .Select(q => new Row { Type = PacketParser.Utilities.GetDisplay(q.SanadType), Price = q.Price })
                    .ToList();
                if (IsDisposed) return;
                DGrid.DataSource = rows;
                LBLSum.Text = PacketParser.Utilities.GetTranslate("جمع") + " : " + rows.Sum(q => q.Price).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("نوع سند")] public string Type { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
        }
    }
}
