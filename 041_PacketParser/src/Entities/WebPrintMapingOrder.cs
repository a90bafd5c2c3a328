/*
 * A serializable print-order entry for a user. It pairs a PrintType with a title and a short
 * count, and exposes the type's display text as StrPrintType.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities
{
    public class WebPrintMapingOrder : Serializable<WebPrintMapingOrder>
    {


        /// <summary>
        /// 
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string StrUserName { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public PrintType PrintType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string StrPrintType
        {
            // Computed from PrintType on every read and has no setter, so it cannot drift from
            // PrintType, and a deserializer has nothing to assign to it.
            get
            {
               return this.PrintType.GetDisplay();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public short Count { get; set; }

    }
}
