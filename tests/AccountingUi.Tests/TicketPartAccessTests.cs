using System;
using System.Collections.Generic;
using System.Threading;
using AccountingUi.SiteManagement.Ticket.TicketPart.SubForms;
using EntityCache.Business.Tickets;
using PacketParser.Entities.MetaData.Ticket;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The ticket part's access page when it is saved before its part list has loaded.</summary>
    public class TicketPartAccessTests
    {
        [Fact]
        public void Saving_the_access_page_before_its_part_list_loaded_keeps_the_stored_access()
        {
            var cache = Run(LocalStore.OpenAsync());
            var allowed = Guid.NewGuid();
            var part = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), MetaData = new TicketPartMetaData { ValidPartGuidList = new List<Guid> { allowed } } };
            using var page = new frm03_TicketPartAccess(cache.ContextGuid, part);
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.Equal(new[] { allowed }, part.MetaData.ValidPartGuidList);
        }
    }
}
