/*
 * Chooses the product field a mapping matches on: MappedId, Sku, code or Guid. None at 0 means no
 * field is set.
 */
using System;
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnProductMappingKey : short
    {
        [PersianName("مشخص نشده")] None = 0,
        [PersianName("MappedId")] MappedId = 1,
        [PersianName("Sku")] Sku = 2,
        [PersianName("کد کالا")] Code = 3,
        [PersianName("شناسه کالا")] Guid = 4,
    }
}
