/*
 * Event data with publicly settable properties: a CallingLogBusiness record, an EnSystem value and
 * IsFromSync. With no constructor, all start at their defaults.
 */
namespace EntityCache.EventArguments
{
    using EntityCache.Business.Crm;
    using PacketParser.Entities;
    //---------------------------------------
    public class CallingLogEventArgs
    {
        //---------------------------------------
        public CallingLogBusiness Call { get; set; }
        public EnSystem System { get; set; }
        public bool IsFromSync { get; set; }
        //---------------------------------------

    }
}
