/*
 * Lists the department's downloadable files. LoadRowsAsync asks the service for the files of
 * _depId, drops null entries and sorts them newest first. The extra Open button hands the current
 * row's address to the system, and DeleteAsync removes a file by its Id using the stored login.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingUi.SiteManagement.ApiConsumers;
using PacketParser.Entities;

namespace AccountingUi.Web
{
    /// <summary>
    /// The files the department's site publishes for download: title, file name, version, date and address. Open
    /// shows the selected file's address in the browser; a file can be deleted on the site.
    /// </summary>
    public class FRMFile : WebListForm
    {
        private readonly short _depId;

        public FRMFile(string contextGuid, short depId, string userName, string passWord, ENSource source,
            long androidIme) : base(contextGuid, "مدیریت فایل های سایت", userName, passWord, source, androidIme, true)
        {
            // Sent as the key of every load request.
            _depId = depId;
            var btnOpen = AccountingUi.UC.ListFormParts.NewButton("باز کردن");
            btnOpen.Click += (s, e) =>
            {
                // Nothing happens with no current row or a blank address. Otherwise Process.Start
                // lets the system open the address with its default handler.
                if (DGrid.CurrentRow?.DataBoundItem is Row row && !string.IsNullOrWhiteSpace(row.Url))
                    System.Diagnostics.Process.Start(row.Url);
            };
            Buttons.Controls.Add(btnOpen);
        }

        protected override async Task<IList> LoadRowsAsync()
        {
            var response = await FileApiConsumer.GetAllAsync(Args(_depId));
            if (!Succeeded(response))
                return null;
            // A missing Data or Items gives an empty grid. Nulls are removed before the sort, so
            // DateM is never read from a null entry.
            return (response.Data?.Items?.Select(q => q.Item) ?? Enumerable.Empty<WebFileManagement>())
                .Where(q => q != null)
                .OrderByDescending(q => q.DateM)
                .Select(q => new Row { Id = q.Id, Title = q.Title, FileName = q.FileName, Version = q.VersionTXT, Date = PacketParser.Utilities.MiladiToCalendar(q.DateM), Url = q.FullURL })
                .ToList();
        }

        protected override Task<WebResponse<bool>> DeleteAsync(object row)
            => FileApiConsumer.DeleteAsync(Args(((Row)row).Id));

        private sealed class Row
        {
            [Browsable(false)] public int Id { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("نام فایل")] public string FileName { get; set; }
            [DisplayName("نسخه")] public string Version { get; set; }
            [DisplayName("تاریخ")] public string Date { get; set; }
            [DisplayName("آدرس")] public string Url { get; set; }
        }
    }
}
