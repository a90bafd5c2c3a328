using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces.Attendance;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// One calendar day with its occasion and whether it is an official holiday, as it travels between client and server.
    /// </summary>
    public class WebCalendar : Serializable<WebCalendar>, ICalendar
    {
        public DateTime DateM { get; set; }
        public string Monasebat { get; set; }
        public string Description { get; set; }
        public bool STRasmi { get; set; }
        public DateTime Modified { get; set; }
        public Guid Guid { get; set; }
        public bool Status { get; set; } = true;

        /// <summary>
        /// Every day of the calendar the service keeps (occasions, holidays); an error result when it
        /// cannot be reached.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebCalendar>>> GetAllAsync(CancellationToken token = default)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<WebCalendar>>();
            try
            {
                var res = await HttpHelpers.GetFromApi<List<WebCalendar>>(HttpHelpers.ApiUrl + "Calendar/GetAll", token).ConfigureAwait(false);
                result.AddReturnedValue(res, ReturnedState.GeneralError);
                if (result.HasError) return result;
                result.value = res.value?.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                result.AddReturnedValue(ex);
            }
            return result;
        }
    }
}
