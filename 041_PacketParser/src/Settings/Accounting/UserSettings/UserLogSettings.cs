/*
 * Seven boolean display toggles with no logic; only DisplayFilterDate starts true.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings;

public class UserLogSettings
{
    [DefaultValue(false)]
    public bool DisplayFilterDescription { get; set; }
    [DefaultValue(false)]
    public bool DisplayFilterCashier { get; set; }
    [DefaultValue(false)]
    public bool DisplayFilterSection { get; set; }
    [DefaultValue(false)]
    public bool DisplayFilterSource { get; set; }
    [DefaultValue(false)]
    public bool DisplayFilterLevel { get; set; }
    [DefaultValue(false)]
    public bool DisplayFilterSystem { get; set; }
    /// <summary>
    /// DefaultValue is only metadata; the = true initializer is what sets the value, so the two
    /// must change together.
    /// </summary>
    [DefaultValue(true)]
    public bool DisplayFilterDate { get; set; } = true;
}
