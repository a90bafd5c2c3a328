/*
 * Carries one call-log row for a report and derives its display values on read. Duration and
 * WaitingTime come from time-of-day spans. StatusConversation classifies the call from IsIncoming,
 * IsCompleteCall and Status, and SourceImage picks the icon for that class. Both classifiers log
 * any exception and fall back to their None values.
 */
using System;
using System.Collections.Generic;
using EntityCache.Utilities;
using PacketParser.Entities;
using PacketParser;
using Serilog;

namespace EntityCache.Business.Crm.Report
{
    public class CallingLogReportBusiness
    {
       
        public string Uuid { get; set; }
        public Guid Guid { get; set; }
        public string CallerIdNumber { get; set; }
        public string NumberForDisplay { get; set; }
        public string DialedNumber { get; set; }
        public string Time { get; set; }
        public Guid? TicketGuid { get; set; }
      
        /// <summary>
        /// Both times are time-of-day spans, so a pick-up at 10:00:05 and a hang-up at 10:02:35
        /// give 00:02:30; if either is null the result is null.
        /// </summary>
        public TimeSpan? Duration => (HangUpTime != null && PickUpTime != null) ? HangUpTime.Value.Subtract(PickUpTime.Value) : new TimeSpan?();
        /// <summary>
        /// Computed as PickUpTime minus the time of day of DateM.
        /// </summary>
        public TimeSpan? WaitingTime => (PickUpTime!=null) ? PickUpTime.Value.Subtract(DateM.TimeOfDay) : new TimeSpan?();

        public EnumNotification Status { get; set; }
   
        public bool IsIncoming { get; set; }
        public bool IsCompleteCall { get; set; }
        
        public string DateSh => Calendar.MiladiToCalture(DateM);
        
        public TimeSpan? PickUpTime { get; set; }
        public TimeSpan? HangUpTime { get; set; }
        
        
        
    
        public long CalcedNumber { get; set; }
        
        public string StatusName { get; set; }

        /// <summary>
        /// The checks run in order and the first match wins. Any complete call yields None, as does
        /// an incoming call whose Status is Calling. Missed maps to MissedCall whether the call is
        /// incoming or not.
        /// </summary>
        public EnConversation StatusConversation
        {
            get
            {
                try
                {
                    if (IsIncoming && !IsCompleteCall && Status == EnumNotification.IncommingCall)
                        return EnConversation.IncomingCallAnswered;   //'تماس ورودی با پاسخ

                    if (IsIncoming && !IsCompleteCall && Status == EnumNotification.Trying)
                        return EnConversation.IncomingCallCompleted;  //'تماس ورودی با پایان

                    if (!IsIncoming && !IsCompleteCall && Status == EnumNotification.IncommingCall)
                        return EnConversation.OutCominigCallAnswered;

                    if (!IsIncoming && !IsCompleteCall && Status == EnumNotification.Trying)
                        return EnConversation.OutCominigCallCompleted;

                    if( !IsIncoming && !IsCompleteCall && Status == EnumNotification.Calling)
                        return EnConversation.Ringing;

                    if (!IsCompleteCall && Status == EnumNotification.Missed)
                        return EnConversation.MissedCall;




                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                    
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
                    // Each class other than None has its own image; None and any unlisted value
                    // fall through to ServerStatus_None.
                    switch (StatusConversation)
                    {
                        case EnConversation.MissedCall: return ImageResourceManager.MissedCall;
                        case EnConversation.IncomingCallAnswered: return ImageResourceManager.IncomingCallAnswered;
                        case EnConversation.IncomingCallCompleted: return ImageResourceManager.IncomingCallCompleted;
                        case EnConversation.OutCominigCallAnswered: return ImageResourceManager.OutCominigCallAnswered;
                        case EnConversation.OutCominigCallCompleted: return ImageResourceManager.OutCominigCallCompleted;
                        case EnConversation.Ringing: return ImageResourceManager.Ringing;
                    }
                   
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return ImageResourceManager.ServerStatus_None;
            }
        }

        public List<Guid?> CashierList { get; set; }
        public DateTime DateM { get; set; }
    }
}
