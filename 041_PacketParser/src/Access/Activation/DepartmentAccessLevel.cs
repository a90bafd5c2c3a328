/*
 * Groups the permission sets for one access level as nested objects, each under a Persian display
 * label. Callers read or set them flag by flag. The class derives from Serializable with itself as
 * the type argument.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;
using Newtonsoft.Json;

namespace PacketParser.Access.Activation
{
    public class DepartmentAccessLevel : Serializable<DepartmentAccessLevel>
    {
        private List<short> tafsilGroupList;

        /// <summary>
        /// Every group is created eagerly, so a new level never holds a null group and every flag
        /// inside it starts true.
        /// </summary>
        [PersianName("دپارتمان")]
        public DepartmentAccess DepartmentAccess { get; set; } = new DepartmentAccess();

        [PersianName("اطلاعیه درون برنامه ای")]
        public InAppNotificationAccess InAppNotificationAccess { get; set; } = new InAppNotificationAccess();

        [PersianName("قفل")]
        public LockSettingAccess LockSettingAccess { get; set; } = new LockSettingAccess();
        [PersianName("درگاه پرداخت")]
        public PaymentGatewayAccess PaymentGatewayAccess { get; set; } = new PaymentGatewayAccess();
        [PersianName("اسلایدر")]
        public SliderAccess sliderAccess { get; set; } = new SliderAccess();
        [PersianName("پردازش پیامک")]
        public SmsParserAccess SmsParserAccess { get; set; } = new SmsParserAccess();
        [PersianName("خط خدماتی کاربران")]
        public SmsWhiteAccess SmsWhiteAccess { get; set; } = new SmsWhiteAccess();
        [PersianName("نسخه")]
        public VersionAccess VersionAccess { get; set; } = new VersionAccess();
    }
}
