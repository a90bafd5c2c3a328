/*
 * Fills the inherited combo with the introduction methods loaded for one context, using each Guid
 * as the value and the name as the text. IntroductionGuid reads back the chosen Guid, and it has
 * nothing to choose from until InitAsync has filled the box.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The introduction-method box of the report filters (how a customer came to know the business).
    /// </summary>
    public class UcIntroductionMethodNew : UcComboFilterNew
    {
        public UcIntroductionMethodNew() : base("[نحوه آشنایی]") { }

        public Guid? IntroductionGuid => (Guid?)SelectedValue;

        public async Task InitAsync(string contextGuid, Guid? introductionGuid, CancellationToken token = default)
        {
            try
            {
                var list = await IntroductionMethodBusiness.GetAllAsync(contextGuid, true, token);
                // A matching introductionGuid becomes the preselected item.
                await SetItemsAsync(list, q => q.Guid, q => q.Name, introductionGuid, token);
            }
            catch (Exception ex)
            {
                // Any failure, cancellation included, is logged rather than thrown, and the box
                // keeps its previous items.
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
