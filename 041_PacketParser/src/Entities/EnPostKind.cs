/*
 * Where a post is shown: the login slider, the main background or the main-page slider, numbered 0
 * to 2 with Persian names.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnPostKind : short
    {
        [PersianName("اسلایدر لاگین")] LoginSlider = 0,
        [PersianName("تصویر زمینه")] MainBackGround = 1,
        [PersianName("اسلایدر صفحه اصلی")] MainSlider = 2,
    }
}
