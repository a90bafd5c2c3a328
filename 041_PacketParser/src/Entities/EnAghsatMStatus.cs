/*
 * Instalment statuses, each with a PersianName label except NotConfirmed. None is 0 and the
 * default, and the values run from 0 to 6 without gaps.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAghsatMStatus
    {
        [PersianName("نامشخص")]
        None = 0,
        [PersianName("دریافت شده")]
        Recieved = 1,
        [PersianName("دریافت نشده")]
        NotRecieved = 2,
        [PersianName("باطل شده")]
        Removed = 3,
        [PersianName("اعلام پرداخت")]
        ElamPardakht = 4
        ,
        [PersianName("قابل پرداخت")]
        Payable = 5,
        // Instalments not yet concluded (the default of the debt report).
        NotConfirmed = 6
    }
}
