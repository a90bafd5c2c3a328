using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Attendance
{
    //وب بیومتریک دیتا شامل تعدادی از جمله ی اطلاعات است که برای این موجودیت در اپلیکیشن
    // باید قائل به اعتبار باشیم که لیست جزئیات بیومتریک در این موجودیت پر شده باشد
    public class WebBiometricData : IBiometric, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IDeliverableEntity
    {
        public Guid Guid { get; set; }

        /// <summary>
        ///  گروه دستگاهی که بایو از نوع آن است مثلا آیلوک اثرانگشتی و چهره ای
        /// </summary>
        public EnDeviceGroup DeviceGroup { get; set; }

        /// <summary>
        /// جزئیات بیومتریک ها
        /// </summary>
        public List<WebBiometricDetail> DetailList { get; set; }

        /// <summary>
        /// تعداد اثر انگشت ها
        /// </summary>
        public short FingerPrintCount { get; set; }

        /// <summary>
        /// آیا می تواند کف دست داشته باشد
        /// </summary>
        public bool HasPalm { get; set; }

        /// <summary>
        /// آیا می تواند کارت داشته باشد
        /// </summary>
        public bool HasCard { get; set; }

        /// <summary>
        /// آیا می تواند چهره داشته باشد
        /// </summary>
        public bool HasFace { get; set; }

        /// <summary>
        /// آیا می تواند رمز داشته باشد
        /// </summary>
        public bool HasPassword { get; set; }
        /// <summary>
        /// PersonGuid is nullable, so a record may exist without a linked person.
        /// </summary>
        public Guid? PersonGuid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// The Delivery* fields and ServerStatus record the result of delivering this record.
        /// DeliveryDate is null until one is recorded.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
