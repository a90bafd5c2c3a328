/*
 * Keeps a list of scheduled SMS entries, each with a time window, a text pattern and target
 * customer Guids. AddCalendarSms inserts an entry or replaces an existing one.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.Entities.MetaData.Calendar
{
    public class CalendarSmsMetaData
    {
        public List<CalendarSms> CalendarSmsList { get; set; }
        public void AddCalendarSms(CalendarSms item)
        {
            try
            {
                // Entries that are null, have an empty Guid or have an empty pattern are dropped
                // without any error.
                if (item == null || item.Guid == Guid.Empty || string.IsNullOrEmpty(item.SmsPattern))
                    return;

                if (this.CalendarSmsList == null)
                    this.CalendarSmsList = new List<CalendarSms>();

                // Matches on Guid or on pattern, and removes only the first match. If one entry
                // shares the Guid and another shares the pattern, the second one stays.
                var prev = this.CalendarSmsList.FirstOrDefault(q => q.Guid == item.Guid || q.SmsPattern == item.SmsPattern);
                if (prev != null)
                {
                    this.CalendarSmsList.Remove(prev);
                }

                // The replacement goes to the end of the list, not to the old entry's position.
                this.CalendarSmsList.Add(item);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller cannot tell whether the add
                // took place.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }

    public class CalendarSms
    {
        public Guid Guid { get; set; }
        public DateTime TimeFrom { get; set; }
        public DateTime TimeTo { get; set; }
        public string SmsPattern { get; set; }
        public List<Guid> CustomerGuidList { get; set; }

    }
}
