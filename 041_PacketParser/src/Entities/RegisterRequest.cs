/*
 * Records how many registration requests were made and when the last one came. It copies itself
 * through the same async mapper pattern: MapAsync does the single-item copy and MapListAsync hands
 * lists to MapperUtilities.
 */
using PacketParser.Mapping;

namespace PacketParser.Entities
{
    public class RegisterRequest : IItemAsyncMapper<RegisterRequest, RegisterRequest>
    {
        public int RequestCount { get; set; }
        public System.DateTime LastRequest { get; set; }
   
        /// <summary>
        /// Copies RequestCount and LastRequest onto destination, creating a new one when it is
        /// null. A null source returns null whatever destination was passed. Any exception is
        /// logged through WebErrorLog and the current destination is returned.
        /// </summary>
        public async System.Threading.Tasks.Task<RegisterRequest> MapAsync(string contextGuid, RegisterRequest source, RegisterRequest destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                bool isNull = source == null;
                if (isNull)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new RegisterRequest {};
                }

                destination.RequestCount = source.RequestCount;
                destination.LastRequest = source.LastRequest;
                
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;

        }

        public System.Threading.Tasks.Task<System.Collections.Generic.List<RegisterRequest>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<RegisterRequest> source, System.Collections.Generic.List<RegisterRequest> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Passes this instance as the item mapper, so each list element is copied by MapAsync
            // above.
            return MapperUtilities.MapListAsync<RegisterRequest, RegisterRequest>(source, contextGuid, this as IItemAsyncMapper<RegisterRequest, RegisterRequest>, destination, tranName, 20);
        }
    }
}
