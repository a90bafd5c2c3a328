/*
 * Byte-backed mobile operator kind: None (0, labelled unspecified), then three named operators as
 * 1, 2 and 3.
 */
using System.ComponentModel.DataAnnotations;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnCellPhoneOperatorType : byte
    {
        [PersianName("نا مشخص")] None,
        [PersianName("ایرانسل")] IranCell,
        [PersianName("همراه اول")] HamraheAval,
        [PersianName("رایتل")] Rightel
    }
}
