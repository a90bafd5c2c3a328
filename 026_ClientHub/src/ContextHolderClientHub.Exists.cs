using System.Threading.Tasks;

namespace ClientHub
{
    // IContextHolderSignalRClient asks by name only, as the hub's ExistsTransaction(tranName) does;
    // the config is not sent for this call, so any value serves.
    public partial class ContextHolderClientHub
    {
        /// <summary>
        /// True only when the server answered that the transaction exists; an error or a timeout
        /// answers false.
        /// </summary>
        public async Task<bool> ExistsAsync(string tranName)
        {
            var res = await ExistsAsync(default(PacketParser.Entities.EnCacheConfig), tranName);
            return !res.HasError && res.value;
        }
    }
}
