using System.Collections.Generic;
using EntityCache.Business.Global;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.HesabYar;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// A bank SMS is read with a template of the shared template cache; a withdrawal message with
    /// a negative amount must not turn a reception template into a withdrawal one.
    /// </summary>
    public class SmsParserTests
    {
        [Fact]
        public void AWithdrawalMessageLeavesTheReceptionTemplateForTheNextDeposit()
        {
            var template = new SmsParserTemplate
            {
                RegexNumbers = new List<string> { "+98700" },
                IsReception = true,
                StrRegex = @"Amount:(?<Amount>-?[\d,]+) Date:(?<Date>[\d/]+) Balance:(?<Balance>[\d,]+)",
            };

            var withdrawal = new SmsParser(new AndroidSms { Sender = "+98700", Message = "Amount:-1,500,000 Date:1403/03/12 Balance:2,000,000" }, template);
            var deposit = new SmsParser(new AndroidSms { Sender = "+98700", Message = "Amount:700,000 Date:1403/03/12 Balance:2,700,000" }, template);

            Assert.True(withdrawal.IsMatch && deposit.IsMatch);
            Assert.False(withdrawal.IsReception);
            Assert.True(deposit.IsReception);
            Assert.True(template.IsReception);
        }
    }
}
