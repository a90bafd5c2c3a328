/*
 * Per-user customer search options. The SrchBy flags choose the fields a search covers and all
 * start true, while three enum properties pick the sort, search option and search location.
 */
using PacketParser.Entities;
using System.ComponentModel;
namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserCustomerSettings
    {
        [DefaultValue(true)]
        public bool SrchByName { set; get; } = true;
        [DefaultValue(true)]
        public bool SrchByFamily { set; get; } = true;
        [DefaultValue(true)]
        public bool SrchByCode { set; get; } = true;
        [DefaultValue(true)]
        public bool SrchByTelMob { set; get; } = true;
        [DefaultValue(true)]
        public bool SrchByAdd1 { set; get; } = true;
        [DefaultValue(true)]
        public bool SrchByAdd2 { set; get; } = true;
        /// <summary>
        /// The Obsolete attribute with error set to true makes any compiled reference to SrchByFax
        /// fail to build, though the property still exists on the class.
        /// </summary>
        [DefaultValue(true)]
        [System.Obsolete("حذف شده", true)]
        public bool SrchByFax { set; get; } = true;
        [DefaultValue(true)]
        public bool SrchByZip { set; get; } = true;
        [DefaultValue(true)]
        public bool SrchByDecription { set; get; } = true;
        /// <summary>
        /// These enum properties have no initializer, so a new instance holds each enum's zero
        /// value. The DefaultValue attribute does not assign it.
        /// </summary>
        [DefaultValue(CustomerSort.NameAsc)]
        public CustomerSort CustomerSort { set; get; }
        [DefaultValue(CustomerSearchOption.All)]
        public CustomerSearchOption CusSearchOption { set; get; }
        /// <summary>
        /// کنترل فرم مشتری و شخصی
        /// </summary>
        [DefaultValue(SearchLocation.All)]
        public SearchLocation CusSearchLocation { set; get; }
    }
}
