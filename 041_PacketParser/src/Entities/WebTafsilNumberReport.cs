/*
 * Holds one report row with Title, OriginalNumber and identifiers, plus a derived display string.
 */
using Newtonsoft.Json;
using PacketParser.EventArgs;
using System;

namespace PacketParser.Entities
{
    public class WebTafsilNumberReport
    {
        public Guid TafsilGuid { get; set; }
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public long OriginalNumber { get; set; }

        /// <summary>
        /// For example, Title "Cash" and OriginalNumber 1001 give "(Cash : 1001)".
        /// </summary>
        public string TitleWithNumber
        {
            get => $"({Title} : {OriginalNumber})";
        }
        public string Name { get; set; }
    }
}
