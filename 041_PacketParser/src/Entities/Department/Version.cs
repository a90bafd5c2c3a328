/*
 * Describes a published version: version text, description, publish dates, a code, a description
 * URL and a file path, with strings starting empty and PublishDateM defaulting to creation time.
 */
using PacketParser.BusinessLayer;
using System;

namespace PacketParser.Entities.Department
{
    /// <summary>
    /// نسخه جاری
    /// </summary>
    public class Version
    {
        public string StrVersion { get; set; } = "";
        public string Description { get; set; } = "";
        public string PublishDateSH
        {
            get
            {
                return _PublishDateSH;
            }
            // The assigned value is ignored; PublishDateM is converted to Shamsi instead, so set
            // PublishDateM first.
            set
            {
                _PublishDateSH = Calendar.MiladiToShamsi(this.PublishDateM);
            }
        }
        private string _PublishDateSH = "";
        public DateTime PublishDateM { get; set; } = DateTime.Now;
        /// <summary>
        /// کد انیکه دانت همراه با PassWord
        /// </summary>
        public string Code { get; set; }="";
        public string DescriptionURL { get; set; } = "";
        public string FilePath { get; set; } = "";
    }
}
