/*
 * Slider permission flags for create, edit, delete and manage, each with a Persian label and
 * starting true through initializer and DefaultValue. DepartmentAccessLevel holds one under the
 * property sliderAccess.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access.Activation
{
    public class SliderAccess
    {
        [PersianName("ایجاد اسلایدر")]
        [DefaultValue(true)]
        public bool SliderCreate { get; set; } = true;

        [PersianName("ویرایش اسلایدر")]
        [DefaultValue(true)]
        public bool SliderEdit { get; set; } = true;

        [PersianName("حذف اسلایدر")]
        [DefaultValue(true)]
        public bool SliderDelete { get; set; } = true;
        [PersianName("مدیریت اسلایدر")]
        [DefaultValue(true)]
        public bool SliderManagment { get; set; } = true;
    }
}
