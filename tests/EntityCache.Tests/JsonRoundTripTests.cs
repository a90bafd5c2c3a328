using System;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Tolid;
using PacketParser;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Records travel and are stored as JSON (Json.ToStringJson, which leaves default values out,
    /// and Json.FromJson); a record read back keeps what was written.
    /// </summary>
    public class JsonRoundTripTests
    {
        [Fact]
        public void A_stay_line_without_tax_reads_back_with_its_total_and_no_tax()
        {
            var start = new DateTime(2024, 3, 1);
            var line = new ReciptDetalBusiness("ctx") { StartDate = start, EndDate = start.AddDays(2), PricePerNight = 100 };

            var back = line.ToStringJson().FromJson<ReciptDetalBusiness>();

            Assert.Equal(0, back.Tax);
            Assert.Equal(200, back.TotalPrice);
        }

        [Fact]
        public void A_production_cost_row_reads_back_with_its_detail_account()
        {
            var row = new TolidHazineBusiness("ctx") { MoeinGuid = Guid.NewGuid(), TafsilGuid = Guid.NewGuid(), Price = 500 };

            var back = row.ToStringJson().FromJson<TolidHazineBusiness>();

            Assert.Equal(row.TafsilGuid, back.TafsilGuid);
        }
    }
}
