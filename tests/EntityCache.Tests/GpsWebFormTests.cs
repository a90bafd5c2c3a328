using System;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// A track point goes to the web in its web form (GpsMapper), whose DateMUtc is the point's time in UTC.
    /// </summary>
    public class GpsWebFormTests
    {
        [Fact]
        public async Task A_track_point_in_web_form_carries_its_time_in_utc()
        {
            var point = new GPSBusiness("ctx") { DateM = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local) };

            var web = await GpsMapper.Instance.MapAsync("ctx", point, (WebGPS)null);

            Assert.Equal(DateTimeKind.Utc, web.DateMUtc.Value.Kind);
            Assert.Equal(point.DateM.ToUniversalTime(), web.DateMUtc);
        }
    }
}
