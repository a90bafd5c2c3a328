using System;
using Payamak_Hesabdari;
using Xunit;

namespace PayamakHesabdari.Tests
{
    /// <summary>
    /// The accounting program's SMS texts (054): the message settings' template filled with the document's values, as
    /// the message is queued or shown in the send window.
    /// </summary>
    public class MessageTests
    {
        [Fact]
        public void ReceptionMessage_FillsTheCustomerAndTheBalanceWording()
        {
            var template = new PacketParser.Settings.Accounting.PayamakSettings().ReceptionMessage;
            string Text(decimal account) => new ClsReception(Guid.NewGuid().ToString(), template, false, Guid.NewGuid(), new DateTime(2026, 12, 15),
                Guid.Empty, 1_500_000m, "Ali Rezaei", "09121234567", account).MessageCalced;

            var debtor = Text(-1_500_000m);
            Assert.StartsWith("Ali Rezaei", debtor);
            Assert.EndsWith(1_500_000m.ToString("N0") + " ریال بدهکار", debtor);
            Assert.EndsWith(" بی حساب", Text(0));
            Assert.EndsWith(" ریال بستانکار", Text(250_000m));
        }
    }
}
