using Newtonsoft.Json;

namespace PacketParser.Entities
{
    public class AndroidPrintStyle
    {
        public string Name { get; set; }
        /// <summary>
        /// تاخیر در چاپ
        /// برحسب ملی ثانیه
        /// </summary>
        public int Delay { get; set; }
        public PrintType PrintType { get; set; }
        public PrintFormat PrintFormat { get; set; }
        public ConnectoinType ConnectoinType { get; set; }
        public string ConnectionValue { get; set; }
        public string Html { get; set; }
        /// <summary>
        /// نام کاربری 
        /// که تنظیمات اینجا
        /// برای او اعمال خواهد شد
        /// </summary>
        [JsonIgnore]
        public int UserId { get; set; }
    }
}
