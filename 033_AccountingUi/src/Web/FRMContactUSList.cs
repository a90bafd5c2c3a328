/*
 * Lists one kind of message sent through the site's forms. The constructor fixes the kind and the
 * window title, and LoadRowsAsync fetches that kind with the stored login, maps it and turns each
 * message into a display Row. DeleteAsync removes the chosen row by its Guid. Refresh, the
 * confirmation before a delete, the error boxes and the reload after a delete all come from
 * WebListForm.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingUi.SiteManagement.ApiConsumers;
using AccountingUi.SiteManagement.Classess;
using AccountingUi.SiteManagement.Mappings;
using PacketParser.Entities;
using PacketParser.SiteManagementApiModel;

namespace AccountingUi.Web
{
    /// <summary>
    /// The messages the site's visitors sent through one of its forms (TypeContact): who sent it, how to reach them,
    /// the subject, the text and the date, newest first. A message can be deleted on the site.
    /// </summary>
    public class FRMContactUSList : WebListForm
    {
        /// <summary>
        /// Goes into every load request this window makes.
        /// </summary>
        private readonly TypeContact _type;

        public FRMContactUSList(string contextGuid, string userName, string passWord, ENSource source, long androidIme,
            TypeContact type) : base(contextGuid, Title(type), userName, passWord, source, androidIme, true)
        {
            _type = type;
        }

        /// <summary>
        /// Any kind not named here falls back to the general title.
        /// </summary>
        private static string Title(TypeContact type) => type switch
        {
            TypeContact.Namayande => "درخواست های نمایندگی",
            TypeContact.Stekhdam => "درخواست های استخدام",
            TypeContact.Complaint => "شکایات",
            TypeContact.ContactUS => "پیام های تماس با ما",
            _ => "فرم های سایت"
        };

        protected override async Task<IList> LoadRowsAsync()
        {
            var response = await ContactUsApiConsumer.GetAllAsync(Args(new ContactUsGetAllModel { Type = _type }));
            if (!Succeeded(response))
                return null;
            var list = await ContactUsMapper.Instance.MapListAsync(ContextGuid,
                response.Data?.Items?.Select(q => q.Item) ?? Enumerable.Empty<WebContactUs>());
            // The sort runs on DateM before MiladiToCalendar turns it into text, so the order
            // follows the stored date. Trim drops the space when a part is blank: Name "A" with an
            // empty Family gives "A".
            return list.OrderByDescending(q => q.DateM)
                .Select(q => new Row { Guid = q.Guid, Name = $"{q.Name} {q.Family}".Trim(), Mob = q.Mob, Tel = q.Tel, Email = q.Email, Subject = q.Subject, Message = q.Message, Date = PacketParser.Utilities.MiladiToCalendar(q.DateM) })
                .ToList();
        }

        protected override Task<WebResponse<bool>> DeleteAsync(object row)
            => ContactUsApiConsumer.DeleteAsync(Args(((Row)row).Guid));

        private sealed class Row
        {
            /// <summary>
            /// Keeps the key for DeleteAsync, while Browsable(false) keeps it out of the grid's
            /// generated columns.
            /// </summary>
            [Browsable(false)] public System.Guid Guid { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
            [DisplayName("موبایل")] public string Mob { get; set; }
            [DisplayName("تلفن")] public string Tel { get; set; }
            [DisplayName("ایمیل")] public string Email { get; set; }
            [DisplayName("موضوع")] public string Subject { get; set; }
            [DisplayName("پیام")] public string Message { get; set; }
            [DisplayName("تاریخ")] public string Date { get; set; }
        }
    }
}
