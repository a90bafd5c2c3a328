/*
 * Numbering starts at 1, so the zero default value names no kiosk type.
 */
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities
{
  public enum enKioskType:int
  {
    BarcodeReader=1,
    PriceChecker=2,
    OrderTaker=3
  }
}
