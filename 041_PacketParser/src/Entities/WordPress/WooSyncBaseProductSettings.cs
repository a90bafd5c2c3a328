/*
 * Holds fifteen boolean switches, one per product aspect from picture to dimensions, each labelled
 * with a PersianName. Every switch starts true. The initializer sets that value, and DefaultValue
 * repeats it as metadata, so a new or partly filled instance leaves every switch on.
 */
using System.ComponentModel;

namespace PacketParser.Entities.WordPress;

public class WooSyncBaseProductSettings
{
	#region Fields

	/// <summary>
	/// DefaultValue only describes the default and does not assign it. If a default changes, update
	/// the initializer and the attribute together, or tools that read the attribute will disagree
	/// with new instances.
	/// </summary>
	[PersianName("تغییر تصویر")] [DefaultValue(true)]
	public bool ChangePicture { get; set; } = true;

	[PersianName("تغییر SKU")] [DefaultValue(true)]
	public bool ChangeSku { get; set; } = true;

	[PersianName("تغییر SLUG")] [DefaultValue(true)]
	public bool ChangeSlug { get; set; } = true;

	[PersianName("تغییر قیمت")] [DefaultValue(true)]
	public bool ChangePrice { get; set; } = true;

	[PersianName("تغییر تخفیف")] [DefaultValue(true)]
	public bool ChangeDiscount { get; set; } = true;

	[PersianName("تغییر تاریخ تخفیف")] [DefaultValue(true)]
	public bool ChangeDiscountDate { get; set; } = true;

	[PersianName("تغییر مدیریت موجودی")] [DefaultValue(true)]
	public bool ChangeManageStock { get; set; } = true;

	[PersianName("تغییر مقدار موجودی")] [DefaultValue(true)]
	public bool ChangeAmount { get; set; } = true;

	[PersianName("تغییر مشخصات فنی")] [DefaultValue(true)]
	public bool ChangeTechInfo { get; set; } = true;

	[PersianName("تغییر محتوی کامل")] [DefaultValue(true)]
	public bool ChangeFullContent { get; set; } = true;

	[PersianName("تغییر محتوی مختصر")] [DefaultValue(true)]
	public bool ChangeQuickText { get; set; } = true;

	[PersianName("تغییر واحد و ویژگی ها")] [DefaultValue(true)]
	public bool ChangeAttributes { get; set; } = true;

	[PersianName("تغییر کلاس مالیاتی")] [DefaultValue(true)]
	public bool ChangeTaxClass { get; set; } = true;

	[PersianName("تغییر وزن")] [DefaultValue(true)]
	public bool ChangeWeight { get; set; } = true;

	[PersianName("تغییر ابعاد")] [DefaultValue(true)]
	public bool Dimensions { get; set; } = true;

	#endregion
}
