/*
 * Declares an SMS account combining login details, domain and sender number with GSM modem state
 * such as credit, signal, connection flags and sent count.
 */
using System;

namespace PacketParser.Payamak.Entities
{

    public interface ISmsNetAccount
    {


        PacketParser.Entities.EnSmsSenderType Type { get; set; }
        decimal GsmCrecit { get; set; }
        /// <summary>
        /// Nullable, so an account may have no update time.
        /// </summary>
        DateTime? GsmUpdate { get; set; }
        Int16 GsmMaxSent { get; set; }
        bool IsChecked { get; set; }
        short St { get; set; }
        string Description { get; set; }
        string Username { get; set; }
        int Id { get; set; }
        string Title { get; set; }
        string Password { get; set; }
        string MetaData { get; set; }
        bool GSM_Connection { get; set; }
        bool GSM_On_Sendeng_Message { get; set; }
        bool GSMPDUMode { get; set; }
        int GSMNO { get; set; }
        string GSMSignal { get; set; }
        int GSMSendedSmsCount { get; set; }

        /// <summary>
        /// Getter only, so callers can read Account but cannot assign it.
        /// </summary>
        decimal Account { get; }
        string Domain { get; set; }
        string FullDomain { get; set; }
        string SenderNumber { get; set; }

    }

}
