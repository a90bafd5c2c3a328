/*
 * Asks for the voucher of a random, unsaved document id of the voucher kind to be rebuilt over a
 * fresh local store, and expects an error result rather than success.
 */
using System;
using AccountingUi.SanadUi;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>Rebuilding the voucher of a document (the discrepancy window's repair).</summary>
    public class VoucherRegenerationTests
    {
        [Fact]
        public void Rebuilding_the_voucher_of_a_spreadsheet_line_which_it_cannot_rebuild_reports_a_failure_not_success()
        {
            var cache = Run(LocalStore.OpenAsync());

            var result = Run(CLSEditSanad.ReGenerateSanadAsync(cache.ContextGuid, Guid.NewGuid(), Document.dcSanad, EnSystem.Accounting));

            Assert.True(result.HasError);
        }
    }
}
