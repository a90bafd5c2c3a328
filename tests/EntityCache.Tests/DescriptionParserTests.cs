/*
 * Stores local accounting settings with a payment-description template, then expects a new payment
 * to get that template with its bracketed fields filled.
 */
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.DescriptionParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Xunit;

namespace EntityCache.Tests
{
    public class DescriptionParserTests
    {
        [Fact]
        public async Task PaymentTemplateOfTheLocalSettingsIsFilled()
        {
            var cache = await LocalStore.OpenAsync();
            var setting = new AccGlobalSettings();
            // Both bracketed fields are replaced: the number field by the payment's number, and
            // the payment-description field by Description.
            setting.AutoDescription.PardakhtDescription = "پرداخت [شماره] بابت [شرح پرداخت]";
            // GetPardakhtDescAsync reads the template from the stored settings, so this save has
            // to succeed before the description is built.
            Assert.False((await LocalSettingBusiness.SetSettingAsync(cache.ContextGuid, setting)).HasError);
            var payment = new PardakhtBusiness(cache.ContextGuid) { ChangeStatus = EntityChangeSt.New, Description = "اجاره انبار" };

            // A new payment takes the next number of the store: 1 in an empty one.
            Assert.Equal("پرداخت 1 بابت اجاره انبار", await payment.GetPardakhtDescAsync(CancellationToken.None, ""));
        }
    }
}
