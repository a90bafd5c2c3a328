using PacketParser.Entities;

namespace JALLEDEX
{
    public partial class FrmLkClientSetting
    {
        /// <summary>The same window with the caller's message in place of the title line (PreClientConnect).</summary>
        public FrmLkClientSetting(string contextGuid, Package package, string message) : this(contextGuid, package)
        {
            if (!string.IsNullOrWhiteSpace(message) && Label1 != null)
                Label1.Text = message.Trim();
        }
    }
}
