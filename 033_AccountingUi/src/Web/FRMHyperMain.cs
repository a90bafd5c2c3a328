/*
 * Lists every site link and opens FRMHyperlink to add or change one. LoadRowsAsync fills both the
 * grid and _links. EditAsync then reads _links for the categories it offers and for a new link's
 * order, shows the dialog modally and reloads only after OK. Delete by the link's Id, Refresh and
 * Escape come from WebListForm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.SiteManagement;
using AccountingUi.SiteManagement.ApiConsumers;
using AccountingUi.UC;
using PacketParser.Entities;
using PacketParser.SiteManagementApiModel;
using Serilog;

namespace AccountingUi.Web
{
    /// <summary>
    /// The site's links (menus, footer links): title, address, category, order and whether it is enabled, by category
    /// and order. New (F2) and Edit (F3, or a double click) open the link window (FRMHyperlink) with the categories in
    /// use; a link can be deleted on the site.
    /// </summary>
    public class FRMHyperMain : WebListForm
    {
        private readonly short _depId;
        /// <summary>
        /// Holds the last successful load, sorted like the grid. It starts empty so EditAsync works
        /// before the first load ends, and a failed load leaves the previous list in place.
        /// </summary>
        private List<WebHyperLink> _links = new List<WebHyperLink>();

        public FRMHyperMain(string contextGuid, short depId, string userName, string passWord, ENSource source,
            long androidIme) : base(contextGuid, "مدیریت پیوندهای سایت", userName, passWord, source, androidIme, true)
        {
            _depId = depId;
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnEdit = ListFormParts.NewButton("ویرایش (F3)");
            btnNew.Click += async (s, e) => await EditAsync(true);
            btnEdit.Click += async (s, e) => await EditAsync(false);
            Buttons.Controls.AddRange(new Control[] { btnNew, btnEdit });
            // RowIndex is -1 on the header row, which is ignored.
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await EditAsync(false); };
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F2) await EditAsync(true);
                else if (e.KeyCode == Keys.F3) await EditAsync(false);
            };
        }

        protected override async Task<IList> LoadRowsAsync()
        {
            // The request sets JustActive false, and the Enable column shows each returned link's
            // state.
            var response = await HyperLinkApiConsumer.GetAllAsync(Args(new HyperLinkGetAllModel { JustActive = false }));
            if (!Succeeded(response))
                return null;
            _links = (response.Data?.Items?.Select(q => q.Item) ?? Enumerable.Empty<WebHyperLink>())
                .Where(q => q != null).OrderBy(q => q.Category).ThenBy(q => q.Order).ToList();
            // Each Row keeps the whole link, so Edit and Delete work on the object that was
            // loaded.
            return _links.Select(q => new Row { Link = q, Title = q.Title, Url = q.Url, Category = q.Category, Order = q.Order, Enable = q.Enable }).ToList();
        }

        protected override Task<WebResponse<bool>> DeleteAsync(object row)
            => HyperLinkApiConsumer.DeleteAsync(Args(((Row)row).Link.Id));

        private async Task EditAsync(bool isNew)
        {
            try
            {
                // Blank categories are left out, and each category is offered once.
                var categories = _links.Select(q => q.Category).Where(q => !string.IsNullOrWhiteSpace(q)).Distinct().ToList();
                FRMHyperlink frm;
                if (isNew)
                    frm = new FRMHyperlink(ContextGuid, _depId, _links.Count == 0 ? 1 : Math.Min(10000, _links.Max(q => q.Order) + 1),
                        categories, UserName, PassWord, Source, AndroidIme);
                else if (DGrid.CurrentRow?.DataBoundItem is Row row)
                    frm = new FRMHyperlink(ContextGuid, row.Link, categories, UserName, PassWord, Source, AndroidIme);
                else
                    return;
                // The dialog is disposed after it closes. A cancel returns without reloading.
                using (frm)
                {
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                }
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                // Errors in the dialog or in the reload are logged, and the list stays as it was.
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [Browsable(false)] public WebHyperLink Link { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("آدرس")] public string Url { get; set; }
            [DisplayName("دسته")] public string Category { get; set; }
            [DisplayName("ترتیب")] public short Order { get; set; }
            [DisplayName("فعال")] public bool Enable { get; set; }
        }
    }
}
