/*
 * A serializable mapping that ties a user and a template to a print type, format and connection.
 * It uses the same lazily created Guid as WebPrintTemplate. Display-text properties are computed
 * from the enums, and their setters discard any value.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities
{
    public class WebPrintTemplateMaping : Serializable<WebPrintTemplateMaping>
    {

        private Guid _guid = Guid.Empty;

        /// <summary>
        /// 
        /// </summary>
        public Guid Guid
        {
            get
            {
                // Same lazy rule as WebPrintTemplate: reading while empty generates and stores a
                // new Guid, and assigning Guid.Empty resets it to be regenerated.
                if (this._guid == Guid.Empty)
                {
                    this._guid = Guid.NewGuid();
                }
                return this._guid;
            }
            set
            {
                this._guid = value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public PrintType PrintType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string PPrintType
        {
            // Always recomputed from PrintType, so the text follows any change to the enum.
            get
            {
                return this.PrintType.GetDisplay();
            }
            // The empty setter throws away assigned values. A serializer can write this property,
            // and a deserializer can assign to it without error, but only PrintType decides what
            // it returns.
            set
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public PrintFormat PrintFormat { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string PPrintFormat
        {
            // Always recomputed from PrintFormat in the same way.
            get
            {
                return this.PrintFormat.GetDisplay();
            }
            // Assigned values are discarded, just as for PPrintType.
            set
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid TemplateId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// تأخير در چاپ بر حسب ثانيه
        /// 
        /// </summary>
        public int Delay { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string PersianPrintType
        {
            // Returns the same text as PPrintType, because both call GetDisplay on PrintType.
            get
            {
                return this.PrintType.GetDisplay();
            }
            // Assigned values are discarded here too.
            set
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public ConnectoinType ConnectoinType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string ConnectionValue { get; set; }

    }
}
