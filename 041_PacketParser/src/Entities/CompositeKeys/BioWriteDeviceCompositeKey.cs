using System;

namespace PacketParser.Entities.CompositeKeys
{
    /// <summary>
    /// کلید مرکب برای انتساب بایو به دستگاه های مربوطه
    /// </summary>
    public class BioWriteDeviceCompositeKey
    {
        /// <summary>
        /// BioGuid, DeviceGuid and MessageType together form the key. The same bio and device with
        /// another message type is a separate entry.
        /// </summary>
        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        /// <summary>
        /// نوع ارسال پیام
        /// </summary>
        public EnDeviceMessageType MessageType { get; set; }
    }
}
