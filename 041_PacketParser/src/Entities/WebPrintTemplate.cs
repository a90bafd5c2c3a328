/*
 * A serializable print template with a name, HTML body, PrintType and PrintFormat. Its Guid
 * assigns itself the first time it is read while still empty.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities
{
    public class WebPrintTemplate : Serializable<WebPrintTemplate>
    {

        /// <summary>
        /// Starts as Guid.Empty, which the getter treats as "not yet assigned".
        /// </summary>
        private Guid _guid = Guid.Empty;

        /// <summary>
        /// 
        /// </summary>
        public Guid Guid
        {
            get
            {
                // Reading creates the id lazily, so the getter has a side effect. Once set,
                // repeated reads return the same value. Assigning Guid.Empty makes the next read
                // produce a fresh random Guid.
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
        public string Html { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public PrintType PrintType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public PrintFormat PrintFormat { get; set; }

    }
}
