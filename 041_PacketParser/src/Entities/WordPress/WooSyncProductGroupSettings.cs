using System.ComponentModel;

namespace PacketParser.Entities.WordPress;

/// <summary>
/// A user's switches for what the web-shop sync (044 SharedWpApi's ChangeProcess) may overwrite in the shop's
/// category (product group) and customer. Every switch defaults to true, as in WooSyncBaseProductSettings.
/// </summary>
public class WooSyncProductGroupSettings
{
	[DefaultValue(true)] public bool ChangeName { get; set; } = true;
	[DefaultValue(true)] public bool ChangeDescription { get; set; } = true;
	[DefaultValue(true)] public bool ChangeParent { get; set; } = true;
	[DefaultValue(true)] public bool ChangePicture { get; set; } = true;
	[DefaultValue(true)] public bool ChangeSlug { get; set; } = true;
}

/// <summary>The customer switches.</summary>
public class WooSyncCustomerSettings
{
	[DefaultValue(true)] public bool ChangeCode { get; set; } = true;
	[DefaultValue(true)] public bool ChangeDescription { get; set; } = true;
	[DefaultValue(true)] public bool ChangeName { get; set; } = true;
	[DefaultValue(true)] public bool ChangeFamily { get; set; } = true;
	[DefaultValue(true)] public bool ChangeEmail { get; set; } = true;
	[DefaultValue(true)] public bool ChangeUsername { get; set; } = true;
	[DefaultValue(true)] public bool ChangePassword { get; set; } = true;
	[DefaultValue(true)] public bool ChangePicFace { get; set; } = true;
	[DefaultValue(true)] public bool ChangePicSign { get; set; } = true;
}

/// <summary>The product switches: the base ones and those of the fields only a product has.</summary>
public class WooSyncProductSettings : WooSyncBaseProductSettings
{
	[DefaultValue(true)] public bool ChangeName { get; set; } = true;
	[DefaultValue(true)] public bool ChangeDescription { get; set; } = true;
	[DefaultValue(true)] public bool ChangeGroup { get; set; } = true;
	[DefaultValue(true)] public bool ChangeVahed { get; set; } = true;
	[DefaultValue(true)] public bool ChangeCode { get; set; } = true;
}

/// <summary>A user's web-shop sync switches, by the kind of record (WebUser.WordPressSyncSettings).</summary>
public class WordPressSyncSettings
{
	public WooSyncProductSettings Product { get; set; } = new WooSyncProductSettings();
	public WooSyncProductGroupSettings ProductGroup { get; set; } = new WooSyncProductGroupSettings();
	public WooSyncCustomerSettings Customer { get; set; } = new WooSyncCustomerSettings();
}
