    /*
     * Sent-message row for the UI on top of BaseSmsSent, adding a display image and a selection
     * flag. The constructors stamp DateM with the current time, and they log and swallow any
     * exception raised while filling properties.
     */
    using PayamakSettings;
    using System;
    using System.Drawing;
    using Serilog;
    using PacketParser.Payamak.Entities;
    using PayamakDAL.Business;

    namespace PayamakUi.Classes.Entities
    {
        public class SmsSent : BaseSmsSent
        {

            #region properties
            /// <summary>The delivery state as the sent report shows and searches it.</summary>
            public string DeliveryStatusForDisplay => PacketParser.Utilities.GetDisplay(DeliverySt);


            public Image Img
            {
                get; set;
            }

            public bool IsChecked
            {
                get; set;
            }
            #endregion

            #region constructor
            /// <summary>
            /// DateM takes the current time rather than the dateM argument; SendDateM is stored as
            /// given.
            /// </summary>
            public SmsSent(string message, string number, string refrencedIds, DateTime dateM, DateTime sendDateM)
            {
                try
                {
                    Message = message;
                    Number = number;
                    RefrencedIds = refrencedIds;
                    DateM = DateTime.Now;
                    SendDateM = sendDateM;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            /// <summary>
            /// Same as the constructor above, plus the sender number.
            /// </summary>
            public SmsSent(string message, string number, string refrencedIds, DateTime dateM, DateTime sendDateM, string senderNumber)
            {
                try
                {
                    Message = message;
                    Number = number;
                    RefrencedIds = refrencedIds;
                    DateM = DateTime.Now;
                    SendDateM = sendDateM;
                    SenderNumber = senderNumber;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            /// <summary>
            /// RefrencedIds starts as an empty string rather than null.
            /// </summary>
            public SmsSent()
            {
                try
                {
                    DateM = DateTime.Now;
                    RefrencedIds = "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            #endregion

        }
    }
