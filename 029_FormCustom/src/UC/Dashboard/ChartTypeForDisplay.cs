using PacketParser;
using PacketParser.Entities;

namespace FormCustom.UC.Dashboard
{
    /// <summary>A chart type as the dashboard chart's type list shows it (ValueMember Type, DisplayMember Name).</summary>
    public class ChartTypeForDisplay
    {
        public ChartTypeForDisplay(ChartType type)
        {
            Type = type;
        }

        public ChartType Type { get; }

        /// <summary>The type's Persian name.</summary>
        public string Name => Type.GetDisplay();
    }
}
