/*
 * Holds the state of one GSM modem and its SIM: number, credit, PDU mode, sending and connection
 * flags, signal, and a running count of SMS sent. Instances can only be made through GSMFactory,
 * since the constructor is private and every property has a private setter. After creation,
 * UpdateGSM refreshes the reported modem state and UpdateSendingCount adds one to the sent
 * counter; neither of these touches the other's fields. GSMCharMode and Status are never assigned
 * in this class, so they keep their defaults.
 */
using Serilog;
using System;

namespace PacketParser.Entities.GSM
{

    public class GSM
    {
        public int GSMNO { get; private set; }
        public string GSMSimNumber { get; private set; } = "";
        public string GSMSimCredit { get; private set; } = "";
        public byte GSMCharMode { get; private set; }
        public short Status { get; private set; }
        public int GSMSmsSendCount { get; private set; }
        public int GSMMaxSmsSendCount { get; private set; }
        public string GSMSignal { get; private set; }
        public bool GSMPDUMode { get; private set; }
        public bool GSM_IsOn_Sendeng_Message { get; private set; }
        public bool GSM_Connection { get; private set; }

        private GSM()
        {

        }
        /// <summary>
        /// GSMSignal is not a parameter here, so it stays null until the first UpdateGSM call. The
        /// sent-message limit is fixed at 300 for every instance.
        /// </summary>
        public static GSM GSMFactory(int gsmNo, string gsmSimNumber, string gsmsimCredit, int gsmSmsSendCount,
          bool gsmPDUMode, bool onsending, bool isConnect)
        {
            GSM gSM = null;
            try
            {
                gSM = new GSM
                {
                    GSMNO = gsmNo,
                    GSMSimNumber = gsmSimNumber,
                    GSMSimCredit = gsmsimCredit,
                    GSMSmsSendCount = gsmSmsSendCount,
                    GSMPDUMode = gsmPDUMode,
                    GSM_IsOn_Sendeng_Message = onsending,
                    GSM_Connection = isConnect,
                    GSMMaxSmsSendCount = 300
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // Returns null only if building the object threw; the exception is logged rather than
            // rethrown.
            return gSM;
        }

        /// <summary>
        /// Replaces every modem-reported field at once. GSMSmsSendCount and GSMMaxSmsSendCount are
        /// left as they are, so the sent counter survives state refreshes.
        /// </summary>
        public void UpdateGSM(string gsmSimNumber, string gsmsimCredit, bool gsmPDUMode,
           bool onsending, bool isConnect, string gsmSignal)
        {
            try
            {
                GSMSimNumber = gsmSimNumber;
                GSMSimCredit = gsmsimCredit;
                GSMPDUMode = gsmPDUMode;
                GSM_IsOn_Sendeng_Message = onsending;
                GSM_Connection = isConnect;
                GSMSignal = gsmSignal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void UpdateSendingCount()
        {
            try
            {
                // The checked context makes the step from int.MaxValue throw OverflowException
                // instead of wrapping to a negative number. The catch below logs it and the count
                // stays at int.MaxValue. For example, 299 becomes 300, which equals the fixed
                // maximum.
                GSMSmsSendCount = checked(GSMSmsSendCount + 1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
