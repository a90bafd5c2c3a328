/*
 * Two int options with PersianName labels; KardexAffect is 0, so it is the default and cannot act
 * as a flag.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum OrderSearchOption
  {
    [PersianName("فاکتوری که صادر می شود در کاردکس موثر باشد")]
    KardexAffect=0,
    [PersianName("زمان صدور هر فاکتور، سند حسابداری آن هم صادر شود")]
    SanadAffect=1
  }
}
