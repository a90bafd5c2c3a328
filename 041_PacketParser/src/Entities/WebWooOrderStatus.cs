/*
 * Holds one order status: its name, order type, description, dates and an active flag. Computed
 * properties supply a display text for the type and date strings that are kept out of JSON.
 */
using System;
using Newtonsoft.Json;

namespace PacketParser.Entities;

public class WebWooOrderStatus
{
	[PersianName("شناسه")]
	public Guid Guid { get; set; }
	[PersianName("شناسه دپارتمان")]
	public int? DepId { get; set; }
	[PersianName("نام وضعیت")]
	public string WooStatusName { get; set; }
	public WooOrderType WooOrderType { get; set; }
	[PersianName("نوع وضعیت")]
	public string WooOrderTypeDisplay => WooOrderType.GetDisplay();
	[PersianName("توضیحات")]
	public string Description { get; set; }
	public DateTime CreateDate { get; set; }
	public DateTime Modified { get; set; }
	[JsonIgnore]
	public string CreateDateSh => CreateDate.MiladiToCalture() + "-" + CreateDate.ToString("HH:mm:ss");
	[JsonIgnore]
	public string ModifiedSh => Modified.MiladiToCalture() + "-" + Modified.ToString("HH:mm:ss");
	/// <summary>
	/// New instances start active unless a caller or deserializer sets false.
	/// </summary>
	public bool Status { get; set; } = true;
}
