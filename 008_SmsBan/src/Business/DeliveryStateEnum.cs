/*
 * Names the delivery status codes that SmsDetails.DeliveryState casts from the parsed TP_ST text.
 */
namespace Sms_Ban.Business
{
    public enum DeliveryStateEnum 
    {
        Short_message_delivered_successfully,
        Forwarded_but_status_unknown,
        Replaced,
        /// <summary>
        /// An explicit value restarts the numbering, so the next five members take 21 through 25.
        /// </summary>
        Congestion_still_trying = 20,
        Recipient_busy_still_trying,
        No_response_recipient_still_trying,
        Service_rejected_still_trying,
        QOS_not_available_still_trying,
        Recipient_error_still_trying,
        /// <summary>
        /// The numbering jumps to 40, and the members below run to Does_not_exist at 49.
        /// </summary>
        RPC_Error = 40,
        Incompatible_destination,
        Connection_rejected,
        Not_obtainable,
        QOS_not_available,
        No_internetworking_available,
        Message_expired,
        Message_deleted_by_sender,
        Message_deleted_by_SMSC,
        Does_not_exist
    }
}
