/*
 * Holds report-generator criteria: an optional type and a status that starts true.
 */
using PacketParser.Entities;

namespace PacketParser.Filters
{
    public class ReportGeneratorFilter
    {
        public StiType? Type { get; set; }
        public bool? Status { get; set; } = true;
    }
}
