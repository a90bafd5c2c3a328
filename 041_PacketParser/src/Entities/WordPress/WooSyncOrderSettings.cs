using System.ComponentModel;

namespace PacketParser.Entities.WordPress;

/// <summary>
/// Holds one switch for moving orders, on by default, and can copy itself.
/// </summary>
public class WooSyncOrderSettings
{
	#region Fields

	[PersianName("انتقال فاکتور از سایت ورد پرس به وب سرویس فعال باشد"), DefaultValue(true)]
	public bool SyncAll { get; set; } = true;

	#endregion

	/// <summary>
	/// MemberwiseClone makes a shallow copy; with only a bool field, the copy is fully independent.
	/// </summary>
	public WooSyncOrderSettings Clone()
	{
		return (WooSyncOrderSettings)MemberwiseClone();
	}
}
