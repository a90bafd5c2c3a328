/*
 * Loads the active statuses of one document kind for a context into the inherited combo, with the
 * Id as the value and the name as the text. StatusId returns the chosen Id, narrowed to short.
 */
using EntityCache.Business.Report;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The document-status box of the report filters: the active statuses of one kind of document.
    /// </summary>
    public class UcSanadStatusReportNew : UcComboFilterNew
    {
        public UcSanadStatusReportNew() : base("[وضعیت]") { }

        /// <summary>
        /// The value is first unboxed as int?, because unboxing needs the stored type, and then
        /// narrowed to short?. A boxed value of any other type would throw InvalidCastException.
        /// </summary>
        public short? StatusId => (short?)(int?)SelectedValue;

        public async Task InitAsync(string contextGuid, Document document, short? statusId, CancellationToken token = default)
        {
            try
            {
                var list = await SanadStatusReportBusiness.GetAllAsync(contextGuid, document, null, true, token);
                // statusId is widened to int? so it can be compared with the item values and
                // preselect the matching status.
                await SetItemsAsync(list, q => q.Id, q => q.Name, (int?)statusId, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
