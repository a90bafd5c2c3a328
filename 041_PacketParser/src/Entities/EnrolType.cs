/*
 * Enrolment methods: fingerprint 0, password 1, card 2, face 3 and palm 4. None is set apart at
 * 100 so it cannot collide with them.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnrolType : short
    {
        [PersianName("نامشخص")] None = 100,
        [PersianName("اثر انگشت")] FingerPrint = 0,
        [PersianName("رمز")] Password = 1,
        [PersianName("کارت")] Card = 2,
        [PersianName("صورت")] Face = 3,
        [PersianName("کف دست")] Palm = 4,

    }
}
