using System;
using PacketParser.Entities;

namespace PacketParser.Records.Sanad;

// رکورد نمایش سندی که قبلا در فاکتور آن را ایجاد کردیم.
public class ViewSanadExistRecord
{
    /// <summary>
    /// AsGuid and AsType together point to the voucher that was already created.
    /// </summary>
    public Guid AsGuid { get; set; }
    public Document AsType { get; set; }
}
