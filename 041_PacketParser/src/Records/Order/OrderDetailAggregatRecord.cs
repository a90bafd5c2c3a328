using System;

namespace PacketParser.Records.Order;

//به دلیل اینکه تداخل با پکیج ارور استنداردی پیش می آمد و همچنین به جهت تسریع در لود داده ها این رکورد ساخته شده است
public record OrderDetailAggregatRecord
{
    /// <summary>
    /// Quantity holds the sum for one product, not a single order line.
    /// </summary>
    public decimal Quantity { get; set; }
    public Guid ProductGuid { get; set; }
    public string ProductName { get; set; }
    public string ProductUnit { get; set; }
}
