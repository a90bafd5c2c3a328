using System.Collections.Generic;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// The placeholders an invoice SMS template may hold: the ones the invoice send
        /// (OrderBusiness.Send) replaces. A new list on each call.
        /// </summary>
        public static List<string> GetSmsTemplateList()
        {
            return new List<string> { "[نام مشتری]" };
        }
    }
}
