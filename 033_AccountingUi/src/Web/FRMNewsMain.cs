/*
 * Lists the site's items of one NewsType. The type set by the constructor chooses the title and
 * goes into each load request. LoadRowsAsync drops null entries and sorts newest first, and
 * DeleteAsync removes an item by its Guid using the stored login.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingUi.SiteManagement.ApiConsumers;
using PacketParser.Entities;
using PacketParser.SiteManagementApiModel;

namespace AccountingUi.Web
{
    /// <summary>
    /// The site's items of one kind (news, article, popup, job offer, notice): title, summary, category, date and
    /// whether it shows, newest first. An item can be deleted on the site.
    /// </summary>
    public class FRMNewsMain : WebListForm
    {
        private readonly NewsType _type;

        public FRMNewsMain(string contextGuid, short depId, string userName, string passWord, ENSource source,
            long androidIme, NewsType type) : base(contextGuid, Title(type), userName, passWord, source, androidIme, true)
        {
            _type = type;
        }

        /// <summary>
        /// Any type not named here takes the default arm.
        /// </summary>
        private static string Title(NewsType type) => type switch
        {
            NewsType.Article => "مقالات سایت",
            NewsType.Popup => "پیام های پاپ آپ سایت",
            NewsType.Hyper => "پیوندهای خبری سایت",
            NewsType.JobVacancy => "فرصت های شغلی سایت",
            NewsType.Notifications => "اطلاعیه های سایت",
            _ => "اخبار سایت"
        };

        protected override async Task<IList> LoadRowsAsync()
        {
            var response = await NewsApiConsumer.GetAllAsync(Args(new NewsGetAllModel { Type = _type }));
            if (!Succeeded(response))
                return null;
            // A missing Data or Items gives an empty list. A failed call returned null above
            // instead, and that keeps the grid's old rows.
            return (response.Data?.Items?.Select(q => q.Item) ?? Enumerable.Empty<WebNews>())
                .Where(q => q != null)
                .OrderByDescending(q => q.DateM)
                .Select(q => new Row { Guid = q.Guid, Title = q.Title, QuickText = q.QuickText, Category = q.Category, Date = PacketParser.Utilities.MiladiToCalendar(q.DateM), Status = q.Status })
                .ToList();
        }

        protected override Task<WebResponse<bool>> DeleteAsync(object row)
            => NewsApiConsumer.DeleteAsync(Args(((Row)row).Guid));

        private sealed class Row
        {
            /// <summary>
            /// Hidden from the generated columns but kept so DeleteAsync can send it.
            /// </summary>
            [Browsable(false)] public System.Guid Guid { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("خلاصه")] public string QuickText { get; set; }
            [DisplayName("دسته")] public string Category { get; set; }
            [DisplayName("تاریخ")] public string Date { get; set; }
            [DisplayName("نمایش")] public bool Status { get; set; }
        }
    }
}
