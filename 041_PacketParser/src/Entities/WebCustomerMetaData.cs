namespace PacketParser.Entities
{
    /// <summary>
    /// اطلاعات تکمیلی مشتریان از جمله اطلاعات تماس سامانه پیامکی
    /// </summary>
    public class WebCustomerMetaData
    {
        /// <summary>
        /// Guid of the customer or other entity this key and value pair belongs to; EntityType says
        /// which kind.
        /// </summary>
        public System.Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Tells readers how to interpret Value, which is always stored as text.
        /// </summary>
        public EnDataType DataType { get; set; }
        public string ContextGuid { get; set; }
        public CustomerMetaKey MetaKey { get; set; }

    }
}
