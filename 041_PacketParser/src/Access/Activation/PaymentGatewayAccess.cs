/*
 * Payment gateway permission flags for create, edit, delete and manage, each with a Persian label
 * and true through both initializer and DefaultValue. DepartmentAccessLevel keeps one as
 * PaymentGatewayAccess.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access.Activation
{
    public class PaymentGatewayAccess
    {
        [PersianName("ایجاد درگاهپرداخت")]
        [DefaultValue(true)]
        public bool PaymentGatewayCreate { get; set; } = true;

        [PersianName("ویرایش درگاه پرداخت")]
        [DefaultValue(true)]
        public bool PaymentGatewayEdit { get; set; } = true;

        [PersianName("حذف درگاه پرداخت")]
        [DefaultValue(true)]
        public bool PaymentGatewayDelete { get; set; } = true;
        [PersianName("مدیریت درگاه پرداخت")]
        [DefaultValue(true)]
        public bool PaymentGatewayManagment { get; set; } = true;
    }
}
