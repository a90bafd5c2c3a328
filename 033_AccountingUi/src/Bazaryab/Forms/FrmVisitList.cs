/*
 * Supplies the visit list to ListWindowBase. ReadAsync returns the visits sorted by latest
 * scheduled date first. New opens FrmVisit with no visit. Edit or a double click opens it with the
 * selected one. The list reloads only when that dialog closes with OK.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Bazaryab.Forms
{
    /// <summary>
    /// لیست ویزیت‌ها: the active visits by scheduled date; New and Edit (or a double click) open the visit window.
    /// </summary>
    public class FrmVisitList : ListWindowBase
    {
        public IMenuAccess Access { get; }

        public FrmVisitList(string contextGuid, IMenuAccess access) : base(contextGuid, "لیست ویزیت ها")
        {
            Access = access;
            AddButton("جدید (F2)", () => EditAsync(null));
            AddButton("ویرایش (F3)", EditSelectedAsync);
        }

        protected override Task OnRowDoubleClickAsync() => EditSelectedAsync();

        /// <summary>
        /// With no VisitBusiness selected, this does nothing.
        /// </summary>
        private Task EditSelectedAsync() => Selected<VisitBusiness>() is VisitBusiness visit ? EditAsync(visit) : Task.CompletedTask;

        private async Task EditAsync(VisitBusiness visit)
        {
            using (var frm = new FrmVisit(ContextGuid, Access, visit))
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;
            // Cancelling the dialog skips the reload.
            await ReloadAsync();
        }

        /// <summary>
        /// A null result from GetAllAsync passes through as null.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => (await VisitBusiness.GetAllAsync(ContextGuid))?.OrderByDescending(v => v.ScheduledDate).ToList();
    }
}
