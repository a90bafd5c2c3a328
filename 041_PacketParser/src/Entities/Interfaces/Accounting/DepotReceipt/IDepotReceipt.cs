using System;

namespace PacketParser.Entities.Interfaces.Accounting.DepotReceipt
{
  /// <summary>
  /// Warehouse receipt header. The transport fields describe the delivery.
  /// </summary>
  public interface IDepotReceipt : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
  {
    int Id2 { get; set; }
    DateTime DateM { get; set; }
    string Description { get; set; }
    /// <summary>
    /// True for a provisional receipt, false for goods received into the warehouse.
    /// </summary>
    bool IsTemp { get; set; } ///تیررسید موقتی و یا تیررسید کالا به انبار
    Guid CashierGuid { get; set; }
    string CarNumber { get; set; } ///شماره پلاک ماشین حمل
    string DriverName { get; set; } ///نام راننده
    string DriverPhone { get; set; } ///شماره تماس راننده
    string BarnameNo { get; set; } ///شماره بارنامه راه آهن
    string RefrencedNumber { get; set; } ///شماره مرجع مربوطه
    EnDepotReceiptType Type { get; set; }
  }


}
