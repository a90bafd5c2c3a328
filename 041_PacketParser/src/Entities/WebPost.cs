using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A post of the dashboard slider (image, link, title) shown between its start and end dates.
    /// </summary>
    public class WebPost : Serializable<WebPost>, IPost
    {
        public byte[] Image { get; set; }
        public string Link { get; set; }
        public DateTime Startdate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public EnTypePost Type { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Where the post shows (login slider, main background, main slider), its place among the
        /// others and how many seconds a slide stays.
        /// </summary>
        public EnPostKind Kind { get; set; }
        public int Ordinal { get; set; }
        public int SlideDisplayDurationSeconds { get; set; }

        /// <summary>
        /// The posts the service publishes for the given program (an empty list when it cannot be reached).
        /// </summary>
        public static Task<List<WebPost>> GetAllBySourceAsync(ENSource source, CancellationToken token = default, int timeOutMilliSeconds = 15000)
            => GetAllBySourceAsync(new Dictionary<string, string> { { "source", $"{(short)source}" } }, token, timeOutMilliSeconds);

        /// <summary>
        /// The posts the service publishes for the given program and licence serial (an empty list
        /// when it cannot be reached).
        /// </summary>
        public static Task<List<WebPost>> GetAllBySourceAsync(ENSource source, long lkSerial, CancellationToken token = default, int timeOutMilliSeconds = 15000)
            => GetAllBySourceAsync(new Dictionary<string, string> { { "source", $"{(short)source}" }, { "lkSerial", $"{lkSerial}" } }, token, timeOutMilliSeconds);

        private static async Task<List<WebPost>> GetAllBySourceAsync(Dictionary<string, string> args, CancellationToken token, int timeOutMilliSeconds)
        {
            try
            {
                var response = await HttpHelpers.GetFromApi<List<WebPost>>(HttpHelpers.ApiUrl + "Post/GetAllBySource", token, (short)HttpRequestActions.ReadRequest, args, timeOutMilliSeconds);
                if (!response.HasError && response.value?.Data != null)
                    return response.value.Data;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
            return new List<WebPost>();
        }
    }
}
