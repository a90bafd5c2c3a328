/*
 * Report row for a cheque operation that turns its optional old state and required new state into
 * display text through PacketParser.Utilities.GetDisplay.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.I_Filters;
using PacketParser.Static;

namespace EntityCache.Business.Accounting.Cheque
{
    public class ChequeMOperationReportBusiness : ChequeOperationReportBase
    {
        /// <summary>
        /// A null OldState gives an empty string and is never passed to GetDisplay.
        /// </summary>
        public override string OldStateStr => OldState == null ? "" :
            PacketParser.Utilities.GetDisplay(OldState.Value);
        public override string NewStateStr => PacketParser.Utilities.GetDisplay(NewState);

        public ENUMCheck? OldState { get; set; }

        public ENUMCheck NewState { get; set; }
    }
}
