using PacketParser.BusinessLayer;
using System.Threading.Tasks;

namespace PacketParser.AI.Records
{
    /// <summary>
    /// One question an AI prompt asks (Query), under the title shown to the user. A prompt keeps
    /// its list as JSON.
    /// </summary>
    public record AIQuery
    {
        public string Title { get; set; }
        public string Query { get; set; }

        /// <summary>
        /// A question needs its text; the title may be empty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrWhiteSpace(Query))
                await res.AddErrorAsync("متن پرسش وارد نشده است " + Title).ConfigureAwait(false);
            return res;
        }
    }
}
