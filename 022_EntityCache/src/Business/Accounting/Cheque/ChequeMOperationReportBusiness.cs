using System.Text.Json.Serialization;
using PacketParser;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting.Cheque
{
    /// <summary>
    /// Report row for a cheque's state change. OldState is nullable so a row with no previous state
    /// shows empty text; NewState is always set, so its display text is never built from null.
    /// </summary>
    public class ChequeMOperationReportBusiness : ChequeOperationReportBase
    {
        /// <summary>
        /// وضعیت قبلی
        /// </summary>
        [JsonPropertyName("OldState")]
        public ENUMCheck? OldState { get; set; }
        /// <summary>
        /// عنوان وضعیت قبلی
        /// </summary>
        [JsonPropertyName("OldState_Str")]
        public override string OldStateStr => OldState == null? "":OldState.Value.GetDisplay();
        /// <summary>
        /// وضعیت جابه جایی فعلی
        /// </summary>
        [JsonPropertyName("NewState")]
        public ENUMCheck NewState { get; set; }
        /// <summary>
        /// جابه جایی فعلی
        /// </summary>
        [JsonPropertyName("NewState_Str")]
        public override string NewStateStr => NewState.GetDisplay();

    }
}
