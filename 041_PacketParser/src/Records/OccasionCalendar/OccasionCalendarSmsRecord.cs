/*
 * Groups a parent Guid with message text, a title and a long number.
 */
using System;

namespace PacketParser.Records.OccasionCalendar
{
    public record OccasionCalendarSmsRecord
    {
        public Guid ParentGuid { get; set; }

        public string Text { get; set; }

        public long Number { get; set; }

        public string Title { get; set; }
    }
}
