/*
 * Describes one call log row for reports. From the stored times it derives the call duration and
 * the waiting time before pick-up. From the direction, completion flag and Status it derives a
 * conversation state, which in turn picks the icon bytes from ImageResourceManager.
 */
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace EntityCache.Business.Crm.Report
{
    public partial class CallingLogReportBusiness
    {
        public string Uuid { get; set; }
        public Guid Guid { get; set; }
        public string CallerIdNumber { get; set; }
        public string NumberForDisplay { get; set; }

        public string DialedNumber { get; set; }

        public Guid? TicketGuid { get; set; }
        public TimeSpan? PickUpTime { get; set; }

        public TimeSpan? HangUpTime { get; set; }

        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        /// <summary>
        /// Fields are not zero padded, so 9:05:03 shows as "9:5:3".
        /// </summary>
        public string Time => $"{DateM.Hour}:{DateM.Minute}:{DateM.Second}";

        /// <summary>
        /// Null unless both times are set; for example pick-up 10:06:10 and hang-up 10:09:40 give 3
        /// minutes 30 seconds.
        /// </summary>
        public TimeSpan? Duration
        {
            get
            {
                if (HangUpTime != null && PickUpTime != null)
                {
                    return HangUpTime.Value.Subtract(PickUpTime.Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Subtracts the time of day of DateM from PickUpTime field by field. For DateM at 10:05:30
        /// and pick-up 10:06:10 this is TimeSpan(0, 0, 1, -20), which is 40 seconds; the difference
        /// in hours goes into the minutes argument.
        /// </summary>
        public TimeSpan? WaitingTime
        {
            get
            {
                if (PickUpTime != null)
                {
                    int hour = 0;
                    return new TimeSpan(hour, PickUpTime.Value.Hours - DateM.Hour, PickUpTime.Value.Minutes - DateM.Minute, PickUpTime.Value.Seconds - DateM.Second);
                }
                return null;
            }
        }

        public EnumNotification Status { get; set; }

        public bool IsIncoming { get; set; }
        public bool IsCompleteCall { get; set; }
        public long CalcedNumber { get; set; }
        public string StatusName { get; set; }
        /// <summary>
        /// A complete call always maps to None. Otherwise direction and Status choose the state;
        /// for example an incoming call with CdrRxStart gives IncomingCallCompleted. MissedCall is
        /// matched in either direction, and any other combination gives None.
        /// </summary>
        public EnConversation StatusConversation
        {
            get
            {
                try
                {
                    if (IsIncoming && !IsCompleteCall && Status == EnumNotification.ConversationStarted)
                    {
                        return EnConversation.IncomingCallAnswered;
                    }
                    if (IsIncoming && !IsCompleteCall && Status == EnumNotification.CdrRxStart)
                    {
                        return EnConversation.IncomingCallCompleted;
                    }
                    if (!IsIncoming && !IsCompleteCall && Status == EnumNotification.ConversationStarted)
                    {
                        return EnConversation.OutCominigCallAnswered;
                    }
                    if (!IsIncoming && !IsCompleteCall && Status == EnumNotification.CdrRxStart)
                    {
                        return EnConversation.OutCominigCallCompleted;
                    }
                    if (!IsIncoming && !IsCompleteCall && Status == EnumNotification.CallCreate)
                    {
                        return EnConversation.OutcomingCalling;
                    }
                    if (!IsCompleteCall && Status == EnumNotification.MissedCall)
                    {
                        return EnConversation.MissedCall;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }

                return EnConversation.None;

            }
        }
        public byte[] SourceImage
        {
            get
            {
                try
                {
                    // OutcomingCalling shows the Ringing image; None and any state not listed fall
                    // through to ServerStatus_None.
                    switch (StatusConversation)
                    {
                        case EnConversation.MissedCall:
                            return ImageResourceManager.MissedCall;
                        case EnConversation.IncomingCallAnswered:
                            return ImageResourceManager.IncomingCallAnswered;
                        case EnConversation.IncomingCallCompleted:
                            return ImageResourceManager.IncomingCallCompleted;
                        case EnConversation.OutCominigCallAnswered:
                            return ImageResourceManager.OutCominigCallAnswered;
                        case EnConversation.OutCominigCallCompleted:
                            return ImageResourceManager.OutCominigCallCompleted;
                        case EnConversation.OutcomingCalling:
                            return ImageResourceManager.Ringing;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }

                return ImageResourceManager.ServerStatus_None;
            }
        }

        public List<Guid?> CashierList { get; set; }
        public string CallToName { get; set; }
    }
}
